/*
 * Gathers the data that the base table validation class checks one table against: the languages
 * and the names and display names of every other table. The full constructor rejects a null
 * language list, table list or table. With the parameterless constructor nothing is set, and
 * Validate does nothing.
 */
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class TableValidation : Core.TableValidationBase
    {
        /// <summary>
        /// Leaves languages, tables and the table unset.
        /// </summary>
        public TableValidation() { }

        public TableValidation( Language[] languages, Table[] tables, Table table )
        {
            if (languages == null)
            {
                throw new LanguageCollectionIsNullException();
            }

            if (tables == null)
            {
                throw new TableCollectionIsNullException();
            }

            if (table == null)
            {
                throw new TableIsNullException();
            }

            Languages = languages;
            Table = table;

            // Excluding the table by id stops it from clashing with its own name. For table 5
            // among tables 3, 5 and 8, only 3 and 8 are compared.
            Tables = tables
                .Where( t => t.Id != table.Id )
                .ToArray();

            TablesNames = Tables
                .Select( t => t.Name )
                .ToArray();

            TablesDisplayNames = Tables
                .Select( t => t.DisplayName )
                .ToArray();
        }
        #region Properties
        private Table Table
        {
            get;
            set;
        }

        private Table[] Tables
        {
            get;
            set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Checks the name and then the display name, only when the full constructor has set all
        /// three inputs.
        /// </summary>
        public void Validate()
        {
            if (Languages != null && Tables != null && Table != null)
            {
                ValidateName();
                ValidateDisplayName();
            }
        }

        public void ValidateDisplayName()
        {
            if (Table != null)
            {
                ValidateDisplayName( Table.DisplayName );
            }
        }

        public void ValidateName()
        {
            if (Table != null)
            {
                ValidateName( Table.Name );
            }
        }
        #endregion
    }
}
