namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a value of the
    /// specified table display name is null.
    /// </summary>
    public class TableDisplayNameIsNullException : TableDisplayNameException
    {
        /// <summary>
        /// Refers to the locale string object being null.
        /// </summary>
        public TableDisplayNameIsNullException()
            : base("The locale string object for the table display name is null.")
        {
        }
    }
}
