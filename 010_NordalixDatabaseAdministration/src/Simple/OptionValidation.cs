/*
 * Holds a list of localized option strings that the base option validation class reads through the
 * Options override. Both constructors require languages. The first starts with an empty list, and
 * the second keeps the caller's list, so Add and Remove change that same list.
 */
using System.Collections.Generic;
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class OptionValidation : Core.OptionValidationBase
    {
        public OptionValidation( Language[] languages )
        {
            if (languages == null)
            {
                throw new ArgumentRequiredException( "languages" );
            }

            Languages = languages;
            OptionList = new List<LocaleString>();
        }

        public OptionValidation( Language[] languages, List<LocaleString> options )
        {
            if (languages == null)
            {
                throw new ArgumentRequiredException( "languages" );
            }

            if (options == null)
            {
                throw new ArgumentRequiredException( "options" );
            }

            Languages = languages;
            OptionList = options;
        }

        protected List<LocaleString> OptionList { get; set; }

        /// <summary>
        /// Each read returns a new array copy, so a later Add or Remove does not alter an array
        /// already handed out. It is null only when a derived class has set OptionList to null.
        /// </summary>
        protected override ILocaleString[] Options
        {
            get
            {
                if (OptionList != null)
                {
                    ILocaleString[] options = OptionList.ToArray();
                    return options;
                }

                return null;
            }
        }

        /// <summary>
        /// The list is recreated if a derived class nulled it. Duplicate options are not checked.
        /// </summary>
        public void Add( LocaleString option )
        {
            if (OptionList == null)
            {
                OptionList = new List<LocaleString>();
            }

            OptionList.Add( option );
        }

        public void Remove( LocaleString option )
        {
            if (OptionList != null)
            {
                // List.Remove drops only the first equal entry and does nothing when the option is
                // absent.
                OptionList.Remove( option );
            }
        }
    }
}
