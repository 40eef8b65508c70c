using System;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Exceptions
{
    /// <summary>
    /// Raised when the database structure is invalid; adds no members beyond the standard exception
    /// constructors.
    /// </summary>
    public class InvalidDatabaseStructureException : System.Exception, System.Runtime.Serialization.ISerializable
    {
		/// <summary>
		/// Skapar ett nytt undantag
		/// </summary>
		public InvalidDatabaseStructureException() : base() { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
        public InvalidDatabaseStructureException(string message) : base(message) { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande och inre undantag
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
		/// <param name="innerException">Det underliggande undantget</param>
        public InvalidDatabaseStructureException(string message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Skapar ett nytt undantag som deserialiseras med data som kommer från angiven ström.
        /// </summary>
        /// <param name="info">Data med serialiseringsinormation</param>
        /// <param name="context">Serialiseringskontext</param>
        protected InvalidDatabaseStructureException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }
    }

}
