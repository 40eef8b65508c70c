namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A domain identified by name, stored in upper case.
    /// </summary>
    [DataContract(IsReference = true)]
    public class WindowsDomain
    {
        #region Constructors

        internal WindowsDomain(string name)
        {
            if (string.IsNullOrWhiteSpace(name) == true)
                throw new ArgumentRequiredException("name");

            // Upper-cased so that equality is not affected by the case of the name.
            this.Name = name.ToUpper();
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public bool IsDefault { get; internal set; }

        [DataMember]
        public bool IsGroupSearchable { get; internal set; }

        [DataMember]
        public bool IsLocalHost { get; internal set; }

        [DataMember]
        public bool IsUserSearchable { get; internal set; }

        [DataMember]
        public string Name { get; internal set; }

        #endregion Properties

        #region Overridden Methods

        /// <summary>
        /// Determines whether an object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare to this instance.</param>
        /// <returns>True if value is equal to this instance; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (object.ReferenceEquals(obj, this) == true)
                return true;

            // A string is compared with the Name ignoring case, so "corp" equals a domain named
            // CORP; another domain is compared by its Name the same way.
            if (obj is string)
                return string.Equals(this.Name.ToLower(), obj.ToString().ToLower());
            else
                return obj is WindowsDomain && string.Equals(this.Name.ToLower(), ((WindowsDomain)obj).Name.ToLower());
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return this.Name.ToLower().GetHashCode();
        }

        #endregion Overridden Methods

    }
}
