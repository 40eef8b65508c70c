/*
 * Holds an attribute's options in a list and finds them by numeric value, by name or by an option
 * instance. Insert keeps Values unique, which the SingleOrDefault lookups rely on; a key that
 * matches more than one option makes SingleOrDefault throw.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class AttributeMetadataOptionCollection
    {
        #region Constructors

        internal AttributeMetadataOptionCollection()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Because this is a data member, after deserialization the list comes from the serialized
        /// data rather than from this initializer.
        /// </summary>
        [DataMember]
        internal List<AttributeMetadataOption> _options = new List<AttributeMetadataOption>();

        #region Properties

        public int Count
        {
            get { return this._options.Count; }
        }

        #endregion

        #region Methods

        internal void Insert(AttributeMetadataOption option)
        {
            if (option == null)
                return;

            // Skips an option whose Value is already present, so the first option inserted for a
            // value wins and later duplicates are dropped without an error.
            var existingOption = this.Lookup(option.Value);

            if (existingOption == null)
                this._options.Add(option);
        }

        public bool IsValidOption(AttributeMetadataOption option)
        {
            if (option == null)
                return false;

            var existingOption = this.Lookup(option.Value);
            return existingOption != null;
        }

        public AttributeMetadataOption Lookup(int key)
        {
            return this._options.SingleOrDefault(i => i.Value == key);
        }

        public AttributeMetadataOption Lookup(object key)
        {
            AttributeMetadataOption option = null;

            if (key != null)
            {
                // An option passed as the key is returned as is, without checking that it belongs
                // to this collection.
                option = key as AttributeMetadataOption;

                if (option == null)
                {
                    var numKey = 0;

                    if (int.TryParse(key.ToString(), out numKey) == true)
                    {
                        option = this._options.SingleOrDefault(i => i.Value == numKey);
                    }
                    else
                    {
                        // Reached only for text that does not parse as a number, so an option
                        // whose Name is numeric cannot be found by its name.
                        option = this._options.SingleOrDefault(i => string.Compare(i.Name, key.ToString(), StringComparison.CurrentCultureIgnoreCase) == 0);
                    }
                }
            }

            return option;
        }

        public List<AttributeMetadataOption> ToList()
        {
            return this._options.ToList();
        }

        #endregion Methods

    }
}
