/*
 * Represents a Windows user identified by its SID, with the domain stored upper case and the
 * account name lower case. Unlike WindowsGroup, Account always uses the domain\name form, its
 * setter rejects other shapes instead of clearing them, and AccountName has no SID fallback.
 * Equality and hashing use only the SID.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class WindowsUser
    {
        #region Private Members

        [DataMember]
        internal string _accountName = string.Empty;

        [DataMember]
        internal string _domain = string.Empty;

        #endregion Private Members

        #region Constructors

        internal WindowsUser(string sid)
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
            get { return string.Format(@"{0}\{1}", this.Domain, this.AccountName); }

            internal set
            {
                if (string.IsNullOrWhiteSpace(value) == false)
                {
                    var account = value.Split('\\');

                    // Throws before assigning anything, so a malformed value such as user1 or
                    // a\b\c leaves Domain and AccountName as they were.
                    if (account == null || account.Length != 2)
                        throw new InvalidArgumentException(@"Account must be specified in the format of {domain name}\{user account name}.");

                    this.Domain = account[0];
                    this.AccountName = account[1];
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
                return this._accountName;
            }

            // Lower-cases with the current culture; null throws here, so clearing goes through
            // empty strings.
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

            // Compared by SID, so another user with the same SID is equal.
            var other = obj as WindowsUser;
            // Compares SIDs ordinally and case-sensitively; the names and DisplayName are ignored.
            return other != null && string.Equals(this.Sid, other.Sid);
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Uses the same SID as Equals, so equal users hash alike; Sid must be non-null here.
            return this.Sid.GetHashCode();
        }

        #endregion Overridden Methods

    }
}
