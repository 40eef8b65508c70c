/*
 * Represents a table definition whose properties are views over the attribute store inherited from
 * AttributedItem. The sign of the id sets the starting state. Localized names, the label and the
 * policy come back as null when the stored value is missing or of another type. The table order
 * falls back to 999.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    [DataContract( IsReference = true )]
    public class Table : AttributedItem
    {
        internal Table( int id,
                        Dictionary<string, Core.Attribute> attributes,
                        Core.Templates.Template template)
            : base( attributes, template )
        {
            Id = id;
            // A negative id marks an unsaved table. Id -1 gives New, while 0 or 12 give Normal.
            State = id < 0 ? ItemState.New : ItemState.Normal;
        }

        public LocaleString Descriptive
        {
            get
            {
                // The as cast yields null instead of throwing when the stored value is not a
                // LocaleString.
                return GetAttribute( "descriptive", null ) as LocaleString;
            }
        }

        public LocaleString DisplayName
        {
            get
            {
                return GetAttribute( "localname", null ) as LocaleString;
            }
        }

        public LocaleString DisplayNamePlural
        {
            get
            {
                return GetAttribute( "localnameplural", null ) as LocaleString;
            }
        }

        /// <summary>
        /// Gets or sets the label of this table.
        /// </summary>
        public AttributeMetadataOption Label
        {
            get
            {
                return GetAttribute( "label", null ) as AttributeMetadataOption;
            }

            set
            {
                SetAttribute( "label", value );
            }
        }

        /// <summary>
        /// Virtual, so derived tables can replace how the name is read or stored.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return GetAttribute( "name" );
            }

            set
            {
                SetAttribute( "name", value );
            }
        }

        public Policy Policy
        {
            get
            {
                // The policy is stored under "idpolicy". The getter returns null unless the stored
                // value is a Policy object.
                return GetAttribute( "idpolicy", null ) as Policy;
            }

            set
            {
                SetAttribute( "idpolicy", value );
            }
        }

        public int TableOrder
        {
            get
            {
                // Returns 999 when no order is stored.
                return GetAttribute( "tableorder", 999 );
            }

            set
            {
                SetAttribute( "tableorder", value );
            }
        }
    }
}
