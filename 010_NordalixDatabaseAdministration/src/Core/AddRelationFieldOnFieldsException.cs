namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the content of a Fields
    /// item collection contains a RelationField item.
    /// </summary>
    public class AddRelationFieldOnFieldsException : FieldException
    {
        /// <summary>
        /// Relation fields may only be created by adding a relation, never through the Fields
        /// collection.
        /// </summary>
        public AddRelationFieldOnFieldsException()
            : base("Relation fields must be added through adding a relation.")
        {
        }
    }
}
