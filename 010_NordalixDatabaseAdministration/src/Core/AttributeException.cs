/*
 * Defines the exceptions for reading, writing, requiring and loading attributes, all deriving from
 * AttributeException so one catch covers them. Subclasses only compose messages from an attribute
 * name and, in some overloads, an owner type and a numeric owner id.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    #region AttributeException

    public class AttributeException : Exception
    {
        #region Constructors

        public AttributeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passes message through unchanged; the cause is kept only as InnerException.
        /// </summary>
        public AttributeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion Constructors

    }

    #endregion

    #region AttributeNotReadableExceptions

    public class AttributeNotReadableExceptions : AttributeException
    {
        #region Constructors

        public AttributeNotReadableExceptions(string attribute)
            : base(string.Format("The '{0}' attribute is not readable.", attribute))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region AttributeNotWriteableException

    public class AttributeNotWriteableException : AttributeException
    {
        #region Constructors

        public AttributeNotWriteableException(string attribute)
            : base(string.Format("The '{0}' attribute is not writeable.", attribute))
        {
        }

        /// <summary>
        /// Arguments map to the text in order: ('name', 'company', 5) gives The 'name' attribute
        /// for company with id '5' is not writeable.
        /// </summary>
        public AttributeNotWriteableException(string attribute, string ownerType, int ownerId)
            : base(string.Format("The '{0}' attribute for {1} with id '{2}' is not writeable.", attribute, ownerType, ownerId))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region AttributeValueIsRequiredException

    public class AttributeValueIsRequiredException : AttributeException
    {
        #region Constructors

        /// <summary>
        /// Without an owner id the message names only the owner type, so ('email', 'person') gives
        /// The 'email' attribute for person must have a value.
        /// </summary>
        public AttributeValueIsRequiredException(string attribute, string ownerTypes)
            : base(string.Format("The '{0}' attribute for {1} must have a value.", attribute, ownerTypes))
        {
        }

        public AttributeValueIsRequiredException(string attribute, string ownerType, int ownerId)
            : base(string.Format("The '{0}' attribute for {1} with id '{2}' must have a value.", attribute, ownerType, ownerId))
        {
        }

        #endregion Constructors
    }

    #endregion

    #region LoadAttributeException

    public class LoadAttributeException : AttributeException
    {
        #region Constructors

        /// <summary>
        /// Wraps the underlying load failure as InnerException without adding its text to the
        /// message, so the cause must be read from InnerException.
        /// </summary>
        public LoadAttributeException(string attribute, string ownerType, int ownerId, Exception innerException)
            : base(string.Format("Failed to load the '{0}' attribute for owner '{1}' with id '{2}'.", attribute, ownerType, ownerId), innerException)
        {
        }

        #endregion Constructors

    }

    #endregion
}
