/*
 * Defines the exceptions raised when an active directory operation fails. ActiveDirectoryException
 * is the base, so one catch covers every case, and three subclasses each build a fixed message
 * around a domain name.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    #region ActiveDirectoryException

    /// <summary>
    /// Provides detailed information on exception that can occur when performing the requested active directory method.
    /// </summary>
    public class ActiveDirectoryException : Exception
    {
        #region Constructors

        /// <summary>
        /// Reuses the wrapped exception's Message as its own, so innerException must not be null;
        /// reading its Message would throw first.
        /// </summary>
        public ActiveDirectoryException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public ActiveDirectoryException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps message as given; the inner exception's text is reachable only through
        /// InnerException and is not appended.
        /// </summary>
        public ActiveDirectoryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion Constructors
    }

    #endregion

    #region DomainDoesNotExistException

    public class DomainDoesNotExistException : ActiveDirectoryException
    {
        #region Constructors

        /// <summary>
        /// For domain CORP the message reads: The specified domain 'CORP' does not exist.
        /// </summary>
        public DomainDoesNotExistException(string domain)
            : base(string.Format("The specified domain '{0}' does not exist.", domain))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DomainDoesNotSupportGroupSearchException

    public class DomainDoesNotSupportGroupSearchException : ActiveDirectoryException
    {
        #region Constructors

        public DomainDoesNotSupportGroupSearchException(string domain)
            : base(string.Format("The specified domain '{0}' does not support group search.", domain))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region DomainDoesNotSupportUserSearchException

    public class DomainDoesNotSupportUserSearchException : ActiveDirectoryException
    {
        #region Constructors

        public DomainDoesNotSupportUserSearchException(string domain)
            : base(string.Format("The specified domain '{0}' does not support user search.", domain))
        {
        }

        #endregion Constructors

    }

    #endregion
}
