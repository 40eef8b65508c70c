namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table display name already
    /// exists in the database.
    /// </summary>
    /// <remarks>
    /// Table display names are case-insensitive.
    /// </remarks>
    public class TableDisplayNameAlreadyExistsException : TableDisplayNameException
    {
        /// <summary>
        /// Reports a display name that is already used.
        /// </summary>
        public TableDisplayNameAlreadyExistsException(string name)
            : base(string.Format("A field with the display name '{0}' already exists.", name))
        {
        }

        /// <summary>
        /// Reports a display name already used on another table in the given language.
        /// </summary>
        public TableDisplayNameAlreadyExistsException(string name, string language)
            : base(string.Format("The display name '{0}' in language code '{1}' is already used on another table.", name, language))
        {
        }
    }
}
