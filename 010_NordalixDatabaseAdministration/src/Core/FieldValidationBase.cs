namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// Checks a field's name, display name and separator display name against the other fields
    /// of its table. Names compare ignoring case; display names are checked in each language.
    /// </summary>
    public abstract class FieldValidationBase
    {
        /// <summary>
        /// Names of the fields the system keeps on every table.
        /// </summary>
        protected static readonly string[] SystemFieldNames =
            { "timestamp", "createduser", "createdtime", "updateduser", "updatedtime" };

        #region Properties

        protected Language[] Languages { get; set; }

        /// <summary>
        /// The display names of the other fields.
        /// </summary>
        protected ILocaleString[] FieldsDisplayNames { get; set; }

        /// <summary>
        /// The names of the other fields.
        /// </summary>
        protected string[] FieldsNames { get; set; }

        /// <summary>
        /// The separator display names of the other fields.
        /// </summary>
        protected ILocaleString[] SeparatorDisplayNames { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each non-empty text must hold no invalid character, must not be the display name of
        /// another field in the same language and must not be the name of another field.
        /// </summary>
        public void ValidateDisplayName(ILocaleString displayName)
        {
            if (displayName == null)
            {
                throw new FieldDisplayNameIsNullException();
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
                    throw new InvalidFieldDisplayNameException(text, ValidationRules.InvalidDisplayNameCharsText);
                }

                if (this.FieldsDisplayNames != null
                    && this.FieldsDisplayNames.Any(d => ValidationRules.AreEqual(ValidationRules.GetText(d, language.Code), text)))
                {
                    throw new FieldDisplayNameAlreadyExistsException(text);
                }

                if (this.FieldsNames != null && this.FieldsNames.Any(n => ValidationRules.AreEqual(n, text)))
                {
                    throw new FieldDisplayNameConflictsNameException(text);
                }
            }
        }

        /// <summary>
        /// The name is required, starts with a letter, holds only valid characters, is no system
        /// field name, and is neither the name nor, in any language, the display name of another
        /// field.
        /// </summary>
        public void ValidateName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new FieldNameIsNullException();
            }

            if (!ValidationRules.IsValidFirstChar(name))
            {
                throw new InvalidFieldNameFirstCharException(name, ValidationRules.ValidFirstChars);
            }

            if (!ValidationRules.IsValidName(name))
            {
                throw new InvalidFieldNameException(name, ValidationRules.ValidNameChars);
            }

            if (SystemFieldNames.Any(n => ValidationRules.AreEqual(n, name)))
            {
                throw new SystemFieldNameConflictException(name);
            }

            if (this.FieldsNames != null && this.FieldsNames.Any(n => ValidationRules.AreEqual(n, name)))
            {
                throw new FieldNameAlreadyExistsException(name);
            }

            foreach (var language in this.Languages ?? new Language[0])
            {
                if (this.FieldsDisplayNames != null
                    && this.FieldsDisplayNames.Any(d => ValidationRules.AreEqual(ValidationRules.GetText(d, language.Code), name)))
                {
                    throw new FieldNameConflictsDisplayNameException(name, language.Code);
                }
            }
        }

        /// <summary>
        /// No other separator of the table may have the same text in the same language.
        /// </summary>
        public void ValidateSeparatorDisplayName(ILocaleString displayName)
        {
            if (displayName == null || this.SeparatorDisplayNames == null)
            {
                return;
            }

            foreach (var language in this.Languages ?? new Language[0])
            {
                var text = ValidationRules.GetText(displayName, language.Code);

                if (!string.IsNullOrEmpty(text)
                    && this.SeparatorDisplayNames.Any(d => ValidationRules.AreEqual(ValidationRules.GetText(d, language.Code), text)))
                {
                    throw new SeparatorDisplayNameAlreadyExistsException(text, language.Code);
                }
            }
        }

        #endregion Methods
    }
}
