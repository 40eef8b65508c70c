/*
 * Checks a field against the other fields of its table. The constructor rejects a field that lacks
 * a table, database or language collection, or that has no active language. It then fills
 * inherited properties with the active languages and with the names, display names and separator
 * display names of every other field in the same table. Validate and the single-check methods then
 * pass the field's own values to inherited overloads.
 */
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Used to validate a field based on its restrictions.
    /// </summary>
    public class FieldValidation : FieldValidationBase
    {
        private Field Field { get; set; }
        private Field[] Fields { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldValidation"/> class.
        /// </summary>
        /// <param name="field">The current field.</param>
        public FieldValidation(Field field)
        {
            // The checks run in this order, so a null table is reported before a null database
            // even when both are missing.
            if (field == null)
            {
                throw new FieldIsNullException();
            }
            if (field.Table == null)
            {
                throw new TableIsNullException();
            }
            if (field.Database == null)
            {
                throw new DatabaseIsNullException();
            }
            if (field.Database.Languages == null)
            {
                throw new LanguageCollectionIsNullException();
            }
            if (field.Database.Languages.ActiveLanguages.Length == 0)
            {
                throw new ActiveLanguageRequiredException();
            }

            this.Languages
                = field.Database.Languages.ActiveLanguages;
            this.Field = field;
            // Comparing by Id leaves the field itself out, so the collected names describe only
            // its sibling fields.
            this.Fields
                    = this.Field.Table.Fields.ToArray().Where(
                        f => f.Id != field.Id).ToArray();
            this.FieldsNames = (from f in this.Fields select f.Name).ToArray();
            this.FieldsDisplayNames
                    = (from f in this.Fields select f.DisplayName).ToArray();
            // Only fields whose separator attribute is above zero contribute. An entry is null
            // when that field's separatorlocalname attribute is missing or is not an
            // ILocaleString.
            this.SeparatorDisplayNames
                    = (from f in this.Fields where f.GetAttribute("separator", 0) > 0
                       select f.GetAttribute("separatorlocalname", null)
                       as ILocaleString).ToArray(); ;
        }

        /// <summary>
        /// Validates the field for name and displayname against restrictions.
        /// </summary>
        public void Validate()
        {
            this.ValidateName();
            this.ValidateDisplayName();
        }

        /// <summary>
        /// Validates the display name.
        /// </summary>
        public void ValidateDisplayName()
        {
            if (this.Field != null)
            {
                ValidateDisplayName(this.Field.DisplayName);
            }
        }

        /// <summary>
        /// Validates the name.
        /// </summary>
        public void ValidateName()
        {
            if (this.Field != null)
            {
                this.ValidateName(this.Field.Name);
            }
        }

        public void ValidateSeparatorDisplayName()
        {
            if (this.Field != null)
            {
                var DisplayName = this.Field.GetAttribute("separatorlocalname", null) as ILocaleString;
                // A missing or non-ILocaleString separator name skips the check instead of
                // failing.
                if (DisplayName != null)
                {
                    this.ValidateSeparatorDisplayName(DisplayName);
                }
            }
        }
    }
}
