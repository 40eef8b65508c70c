namespace Nordalix.Database.Administration.Full
{
    using System.Linq;

    using Core;

    /// <summary>
    /// Contains validation rules for a table.
    /// </summary>
    public class TableValidation : TableValidationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableValidation"/> class.
        /// </summary>
        /// <param name="table">The table to validate.</param>
        public TableValidation(Table table)
        {
            if (table == null)
            {
                throw new TableIsNullException();
            }

            if (table.Tables == null)
            {
                throw new TableCollectionIsNullException();
            }

            if (table.Database == null)
            {
                throw new DatabaseIsNullException();
            }

            if (table.Database.Languages == null)
            {
                throw new LanguageCollectionIsNullException();
            }

            // The checks below work on the active languages, so at least one active language is
            // required before any state is set.
            if (table.Database.Languages.ActiveLanguages.Length == 0)
            {
                throw new ActiveLanguageRequiredException();
            }

            this.Languages = table.Database.Languages.ActiveLanguages;
            this.Table = table;

            // The table being checked is left out by Id, so its own name and display name never
            // count as taken.
            this.Tables = this.Table.Tables.ToArray().Where(
                t => t.Id != table.Id).ToArray();
            // The name arrays keep the same order as Tables and are fixed here, so later changes
            // to the collection are not seen.
            this.TablesNames = this.Tables.Select(t => t.Name).ToArray();
            this.TablesDisplayNames =
                this.Tables.Select(t => t.DisplayName).ToArray();
        }

        /// <summary>
        /// Gets or sets the table.
        /// </summary>
        private Table Table { get; set; }

        /// <summary>
        /// Gets or sets the tables.
        /// </summary>
        private Table[] Tables { get; set; }

        /// <summary>
        /// Validates the name and displayname of a table.
        /// </summary>
        public void Validate()
        {
            // The name is checked before the display name, so an error in the name is reported
            // first.
            this.ValidateName();
            this.ValidateDisplayName();
        }

        /// <summary>
        /// Validates the displayname of a table.
        /// </summary>
        public void ValidateDisplayName()
        {
            // Table is always set by the constructor, so this check only guards against a later
            // change to the property.
            if (this.Table != null)
            {
                this.ValidateDisplayName(this.Table.DisplayName);
            }
        }

        /// <summary>
        /// Validates the name of a table.
        /// </summary>
        public void ValidateName()
        {
            if (this.Table != null)
            {
                this.ValidateName(this.Table.Name);
            }
        }
    }
}
