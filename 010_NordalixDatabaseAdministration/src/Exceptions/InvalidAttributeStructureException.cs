using System;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Exceptions
{
    /// <summary>
    /// Raised when an attribute structure is invalid; carries only a message and optional inner
    /// exception.
    /// </summary>
    public class InvalidAttributeStructureException : System.Exception, System.Runtime.Serialization.ISerializable
    {
		/// <summary>
		/// Skapar ett nytt undantag
		/// </summary>
		public InvalidAttributeStructureException() : base() { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
        public InvalidAttributeStructureException(string message) : base(message) { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande och inre undantag
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
		/// <param name="innerException">Det underliggande undantget</param>
        public InvalidAttributeStructureException(string message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Skapar ett nytt undantag som deserialiseras med data som kommer från angiven ström.
        /// </summary>
        /// <param name="info">Data med serialiseringsinormation</param>
        /// <param name="context">Serialiseringskontext</param>
        protected InvalidAttributeStructureException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }
    }
}
