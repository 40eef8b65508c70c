namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// Checks the options (strings) of one field or category against each other: no two options
    /// share a key or a text in the same language, and no key is another option's text.
    /// </summary>
    public abstract class OptionValidationBase
    {
        #region Properties

        protected Language[] Languages { get; set; }

        /// <summary>
        /// The option to check; when null, every option is checked.
        /// </summary>
        protected ILocaleString Option { get; set; }

        /// <summary>
        /// All options of the field or category.
        /// </summary>
        protected abstract ILocaleString[] Options { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks Option, or each of the options when no single option is set.
        /// </summary>
        public void Validate()
        {
            if (this.Option != null)
            {
                this.Validate(this.Option);
            }
            else
            {
                foreach (var option in this.Options ?? new ILocaleString[0])
                {
                    this.Validate(option);
                }
            }
        }

        /// <summary>
        /// Checks one option against the other options (by Id).
        /// </summary>
        public void Validate(ILocaleString option)
        {
            if (option == null)
            {
                throw new ArgumentRequiredException("option");
            }

            var others = (this.Options ?? new ILocaleString[0])
                .Where(o => o != null && o.Id != option.Id)
                .ToArray();
            var languages = this.Languages ?? new Language[0];
            var key = option.Key;

            if (!string.IsNullOrEmpty(key))
            {
                if (others.Any(o => ValidationRules.AreEqual(o.Key, key)))
                {
                    throw new FieldOptionKeyAlreadyExistsException(key);
                }

                foreach (var language in languages)
                {
                    if (others.Any(o => ValidationRules.AreEqual(ValidationRules.GetText(o, language.Code), key)))
                    {
                        throw new FieldOptionKeyConflictsWithOptionStringException(key, language.Code);
                    }
                }
            }

            foreach (var language in languages)
            {
                var text = ValidationRules.GetText(option, language.Code);

                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                if (others.Any(o => ValidationRules.AreEqual(ValidationRules.GetText(o, language.Code), text)))
                {
                    throw new FieldOptionStringAlreadyExistsException(text, language.Code);
                }

                if (others.Any(o => ValidationRules.AreEqual(o.Key, text)))
                {
                    throw new FieldOptionStringConflictsWithOptionKeyStringException(text, language.Code);
                }
            }
        }

        #endregion Methods
    }
}
