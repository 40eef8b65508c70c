/*
 * Prepares the data that the base field validation class checks one field against: the languages,
 * plus the names, display names and separator display names of the other fields in the same table.
 * The full constructor rejects null languages or a null field list but accepts a null field. With
 * a null field every supplied field is kept for comparison, and the Validate methods do nothing.
 * Each Validate method passes one value of the field to a base overload of the same name.
 */
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;

namespace Nordalix.Database.Administration.Simple
{
    public class FieldValidation : Core.FieldValidationBase
    {
        /// <summary>
        /// Leaves every collection and the field unset.
        /// </summary>
        public FieldValidation()
        {
        }

        public FieldValidation( Language[] languages, Field[] fields, Field field )
        {
            if (languages == null)
            {
                throw new LanguageCollectionIsNullException();
            }

            if (fields == null)
            {
                throw new FieldCollectionIsNullException();
            }

            Languages = languages;

            Field = field;

            // The field is compared only with siblings. With a field of Id 7 in table 3, fields of
            // table 3 other than 7 are kept, while fields of table 4 and field 7 itself are
            // dropped.
            Fields = fields
                .Where( f => field == null || ( f.Table == field.Table && f.Id != field.Id ) )
                .ToArray();

            FieldsNames = Fields
                .Select( f => f.Name )
                .ToArray();

            FieldsDisplayNames = Fields
                .Select( f => f.DisplayName )
                .ToArray();

            // Only fields whose "separator" attribute is above 0 contribute here. A field whose
            // separatorlocalname is not an ILocaleString adds a null entry.
            SeparatorDisplayNames = Fields
                .Where( f => f.GetAttribute( "separator", 0 ) > 0 )
                .Select( f => f.GetAttribute( "separatorlocalname", null ) as ILocaleString )
                .ToArray();
        }

        #region Properties
        private Field Field
        {
            get;
            set;
        }

        private Field[] Fields
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public void ValidateDisplayName()
        {
            if (Field != null)
            {
                ValidateDisplayName( Field.DisplayName );
            }
        }

        public void ValidateName()
        {
            if (Field != null)
            {
                ValidateName( Field.Name );
            }
        }

        public void ValidateSeparatorDisplayName()
        {
            if (Field != null)
            {
                // Validation runs only when the field actually has a separator local name.
                var separator = Field.GetAttribute( "separatorlocalname", null ) as ILocaleString;

                if (separator != null)
                {
                    ValidateSeparatorDisplayName( separator );
                }
            }
        }
        #endregion
    }
}
