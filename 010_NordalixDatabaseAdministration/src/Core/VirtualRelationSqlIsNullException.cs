namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when when a attempt to save
    /// relation field does not have the sql expression.
    /// </summary>
    public class VirtualRelationSqlIsNullException : FieldException
    {
        /// <summary>
        /// A virtual relation needs a SQL expression on both of its relation fields.
        /// </summary>
        public VirtualRelationSqlIsNullException(string fieldName)
            : base(string.Format("Virtual relations requires sql expressions on both relation fields. The relation field '{0}' does not have a sql expression.", fieldName))
        {
        }
    }
}
