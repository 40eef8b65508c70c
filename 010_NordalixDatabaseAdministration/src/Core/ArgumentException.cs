/*
 * Defines the argument-validation exceptions: LdaArgumentException as the common base and three
 * subclasses whose constructors only format a message. None of them derives from
 * System.ArgumentException, so a catch for that type does not catch them.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    #region LdaArgumentException

    /// <summary>
    /// Provides information on exceptions that occur when an invalid argument is supplied.
    /// </summary>
    public class LdaArgumentException : Exception
    {
        #region Constructors

        public LdaArgumentException() : base("An invalid argument.")
        {
        }

        public LdaArgumentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Takes its message from innerException, which therefore must not be null.
        /// </summary>
        public LdaArgumentException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// Joins both texts with a newline, so message A and an inner message B give A, then B on
        /// the next line; innerException must not be null.
        /// </summary>
        public LdaArgumentException(string message, Exception innerException)
            : base(string.Format("{0}\n{1}", message, innerException.Message), innerException)
        {
        }

        #endregion Constructors
    }

    #endregion
    
    #region ArgumentOutOfRangeException

    /// <summary>
    /// Inside this namespace the name binds to this class ahead of
    /// System.ArgumentOutOfRangeException, which comes from the using directive, so unqualified
    /// uses here raise this LdaArgumentException subtype.
    /// </summary>
    public class ArgumentOutOfRangeException : LdaArgumentException
    {
        #region Constructors

        public ArgumentOutOfRangeException(string argument)
            : base(string.Format("The value for argument '{0}' is out of range.", argument))
        {
        }

        /// <summary>
        /// The argument name fills {0} and the value fills {1}, so ('port', '70000') reads: The
        /// value '70000' for argument 'port' is out of range.
        /// </summary>
        public ArgumentOutOfRangeException(string argument, string value)
            : base(string.Format("The value '{1}' for argument '{0}' is out of range.", argument, value))
        {
        }

        public ArgumentOutOfRangeException(string argument, int value)
            : base(string.Format("The value '{1}' for argument '{0}' is out of range.", argument, value.ToString()))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region ArgumentRequiredException

    public class ArgumentRequiredException : LdaArgumentException
    {
        #region Constructors

        public ArgumentRequiredException() : base("A required argument is not specified.")
        {
        }

        public ArgumentRequiredException(string name)
            : base(string.Format("The '{0}' argument must be specified.", name))
        {
        }

        #endregion Constructors

    }

    #endregion

    #region InvalidArgumentException

    public class InvalidArgumentException : LdaArgumentException
    {
        #region Constructors

        public InvalidArgumentException(string message) : base(message)
        {
        }

        #endregion Constructors
    }

    #endregion
}
