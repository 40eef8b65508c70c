/*
 * Defines a field that links to another table and field by their ids, and exposes relation
 * settings (single, minimum and maximum count, side) stored in the attribute store. It also
 * narrows attribute access beyond the base rules. Cascade delete is never readable. The
 * update-on-changes flag is hidden and locked on single relations. The count limits can be written
 * only while the field is new.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;

namespace Nordalix.Database.Administration.Simple
{
    [DataContract( IsReference = true )]
    public class RelationField : Field
    {
        private const int defaultMinCount = 0;
        /// <summary>
        /// A value of -1 means no upper limit, which is what MaxCount returns for any non-positive
        /// value.
        /// </summary>
        private const int defaultMaxCount = -1;

        internal RelationField( int id,
                                FieldType fieldType,
                                Dictionary<string, Core.Attribute> attributes,
                                Core.Templates.Template template,
                                int relatedTable,
                                int relatedField )
            : base( id, fieldType, attributes, template )
        {
            RelatedTable = relatedTable;
            RelatedField = relatedField;
        }

        public bool IsSingle
        {
            get
            {
                return GetAttribute( "relationsingle", false );
            }
        }

        public int MaxCount
        {
            get
            {
                // A missing attribute yields the default -1, and any stored value of zero or below
                // is reported as -1. For example, stored 0 reads back as -1 and stored 5 reads
                // back as 5.
                int count = GetAttribute( "relationmaxcount", defaultMaxCount );

                if (count <= 0)
                {
                    return -1;
                }

                return count;
            }

            set
            {
                // Positive limits are stored as invariant-culture text, so the digits never depend
                // on the current culture. Zero and negative values are stored as an empty string.
                SetAttribute(
                    "relationmaxcount",
                    value > 0 ? value.ToString( System.Globalization.CultureInfo.InvariantCulture ) : String.Empty
                );
            }
        }

        public int MinCount
        {
            get
            {
                return GetAttribute( "relationmincount", defaultMinCount );
            }

            set
            {
                SetAttribute( "relationmincount", value );
            }
        }

        [DataMember]
        public int RelatedField { get; internal set; }

        [DataMember]
        public int RelatedTable { get; internal set; }

        public int Side
        {
            get
            {
                return GetAttribute( "relationside", 0 );
            }
        }

        /// <summary>
        /// The base check runs first, so this override can only narrow readability, never widen it.
        /// </summary>
        internal override bool IsAttributeReadable( string name )
        {
            if (!base.IsAttributeReadable( name ))
            {
                return false;
            }

            // The name is lowercased, so the cases below match regardless of how the caller
            // capitalizes it.
            switch (name.ToLower())
            {
                case "relationcascadedelete":
                    return false;

                case "updateonchanges":
                    // Update-on-changes is readable only on relations that are not single.
                    return !IsSingle;
            }

            return true;
        }

        internal override bool IsAttributeWriteable( string name )
        {
            if (!base.IsAttributeWriteable( name ))
            {
                return false;
            }

            switch (name.ToLower())
            {
                case "relationmaxcount":
                case "relationmincount":
                    // Once the field is no longer New, both count limits become read-only. On a
                    // new field the check falls through to true.
                    if (State != ItemState.New)
                    {
                        return false;
                    }
                    break;

                case "updateonchanges":
                    return !IsSingle;
            }

            return true;
        }
    }
}
