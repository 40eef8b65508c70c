/*
 * Base for setting errors, with constructors that take a message, an inner exception, or both.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown for invalid setting.
    /// </summary>
    public class SettingException : Exception
    {
        public SettingException(string message)
            : base(message)
        {
        }

        public SettingException(Exception innerException)
            : base(
                innerException.Message,
                innerException
            )
        {
        }

        /// <summary>
        /// Joins message and inner text with a newline, so "Save failed" and "Denied" become "Save
        /// failed\nDenied". The innerException must not be null, since its Message is read.
        /// </summary>
        public SettingException(string message, Exception innerException)
            : base(
                string.Format(
                    "{0}\n{1}",
                    message,
                    innerException.Message
                ),
                innerException
            )
        {
        }
    }
}
