namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// Checks a table's name and display name against the other tables. Names compare ignoring
    /// case; display names are checked in each of the languages.
    /// </summary>
    public abstract class TableValidationBase
    {
        #region Properties

        protected Language[] Languages { get; set; }

        /// <summary>
        /// The display names of the other tables.
        /// </summary>
        protected ILocaleString[] TablesDisplayNames { get; set; }

        /// <summary>
        /// The names of the other tables.
        /// </summary>
        protected string[] TablesNames { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each non-empty text must hold no invalid character, must not be the display name of
        /// another table in the same language and must not be the name of another table.
        /// </summary>
        public void ValidateDisplayName(ILocaleString displayName)
        {
            if (displayName == null)
            {
                throw new TableDisplayNameIsNullException();
            }

            foreach (var language in this.Languages ?? new Language[0])
            {
                var text = ValidationRules.GetText(displayName, language.Code);

                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                if (!ValidationRules.IsValidDisplayName(text))
                {
                    throw new InvalidTableDisplayNameException(text, ValidationRules.InvalidDisplayNameCharsText);
                }

                if (this.TablesDisplayNames != null
                    && this.TablesDisplayNames.Any(d => ValidationRules.AreEqual(ValidationRules.GetText(d, language.Code), text)))
                {
                    throw new TableDisplayNameAlreadyExistsException(text, language.Code);
                }

                if (this.TablesNames != null && this.TablesNames.Any(n => ValidationRules.AreEqual(n, text)))
                {
                    throw new TableDisplayNameConflictsNameException(text);
                }
            }
        }

        /// <summary>
        /// The name is required, holds only valid characters, and is neither the name nor, in any
        /// language, the display name of another table.
        /// </summary>
        public void ValidateName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new TableNameIsNullException();
            }

            if (!ValidationRules.IsValidName(name))
            {
                throw new InvalidTableNameException(name, ValidationRules.ValidNameChars);
            }

            if (this.TablesNames != null && this.TablesNames.Any(n => ValidationRules.AreEqual(n, name)))
            {
                throw new TableNameAlreadyExistsException(name);
            }

            if (this.TablesDisplayNames != null && this.Languages != null
                && this.TablesDisplayNames.Any(d => this.Languages.Any(l => ValidationRules.AreEqual(ValidationRules.GetText(d, l.Code), name))))
            {
                throw new TableNameConflictsDisplayNameException(name);
            }
        }

        #endregion Methods
    }
}
