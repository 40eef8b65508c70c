using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// One side of a relation: a field of the "relation" field type (attributes relationside,
    /// relationmaxcount, relationsingle, relatedtable).
    /// </summary>
    public class RelationField : Field
    {
        internal RelationField(Database database, FieldCollection fields)
            : this(database, fields, IdProvider.GetNextId())
        {
        }

        internal RelationField(Database database, FieldCollection fields, int id)
            : base(database, fields, database.FieldTypes.Lookup("relation"), id)
        {
        }

        internal RelationField(Database database, FieldCollection fields, XElement element)
            : base(database, fields, element)
        {
        }

        /// <summary>
        /// The relation this field is a side of.
        /// </summary>
        public Relation Relation
        {
            get { return Database.Relations.ToArray().FirstOrDefault(r => r.Field1 == this || r.Field2 == this); }
        }

        /// <summary>
        /// The field on the other side of the relation.
        /// </summary>
        public RelationField RelatedField
        {
            get
            {
                Relation relation = Relation;
                if (relation == null)
                {
                    return null;
                }
                return relation.Field1 == this ? relation.Field2 : relation.Field1;
            }
        }

        public override SimpleItem ToSimple()
        {
            RelationField related = RelatedField;
            return new Simple.RelationField(Id, FieldType, ToSimpleAttributes(), Template,
                related != null ? related.Table.Id : 0,
                related != null ? related.Id : 0);
        }
    }
}
