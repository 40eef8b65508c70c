/*
 * Represents a Windows group identified by its SID, with optional domain and account names stored
 * with the domain upper case and the account lower case. Account composes and splits the
 * domain\account form over those two fields. AccountName falls back to the SID when no name is
 * set. Equality and hashing use only the SID.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class WindowsGroup
    {
        #region Private Members

        /// <summary>
        /// Both backing fields are data members alongside the computed Account, which the
        /// serializer writes as its composed text and on reading hands to the internal setter.
        /// </summary>
        [DataMember]
        internal string _accountName = string.Empty;

        [DataMember]
        internal string _domain = string.Empty;

        #endregion Private Members

        #region Constructors

        internal WindowsGroup(string sid)
        {
            if (string.IsNullOrWhiteSpace(sid) == true)
                throw new ArgumentRequiredException("sid");

            this.Sid = sid;
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public string Account
        {
            get
            {
                var group = string.Empty;

                // Uses the domain\name form only when both parts are present, so CORP and sales
                // give CORP\sales. With no domain the result is just sales. With no stored name,
                // AccountName supplies the SID, giving CORP followed by the SID, or the SID alone
                // when there is no domain.
                if (string.IsNullOrWhiteSpace(this.Domain) == false &&
                    string.IsNullOrWhiteSpace(this.AccountName) == false)
                {
                    group = string.Format(@"{0}\{1}", this.Domain, this.AccountName);
                }
                else
                {
                    group = this.AccountName;
                }

                return group;
            }

            internal set
            {
                if (string.IsNullOrWhiteSpace(value) == false)
                {
                    var account = value.Split('\\');
                    var setEmpty = false;

                    // Anything other than exactly one backslash, such as sales or a\b\c, clears
                    // both parts instead of failing; corp\Sales stores CORP and sales.
                    if (account == null || account.Length != 2)
                        setEmpty = true;

                    this.Domain = setEmpty == true ? "" : account[0];
                    this.AccountName = setEmpty == true ? "" : account[1];
                }
                else
                {
                    this.Domain = string.Empty;
                    this.AccountName = string.Empty;
                }
            }
        }

        public string AccountName
        {
            get
            {
                // Falls back to the SID when no name is stored, so a nameless group still shows an
                // identifier.
                if (string.IsNullOrWhiteSpace(this._accountName) == true)
                    return this.Sid;

                return this._accountName;
            }

            // Lower-cases with the current culture; a null value throws here, and the Account
            // setter clears with empty strings instead.
            internal set { this._accountName = value.ToLower(); }
        }

        [DataMember]
        public string DisplayName { get; internal set; }

        public string Domain
        {
            get
            {
                return this._domain;
            }

            internal set { this._domain = value.ToUpper(); }
        }

        [DataMember]
        public string Sid { get; internal set; }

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

            // Compared by SID, so another group with the same SID is equal.
            var other = obj as WindowsGroup;
            // string.Equals compares ordinally and case-sensitively, and the names and the domain
            // play no part.
            return other != null && string.Equals(this.Sid, other.Sid);
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return this.Sid.GetHashCode();
        }

        #endregion Overridden Methods

    }
}
