using System;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Exceptions
{
    /// <summary>
    /// Raised for a language that is not supported; adds no data of its own.
    /// </summary>
    public class LanguageNotSupportedException : System.Exception, System.Runtime.Serialization.ISerializable
    {
		/// <summary>
		/// Skapar ett nytt undantag
		/// </summary>
		public LanguageNotSupportedException() : base() { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
        public LanguageNotSupportedException(string message) : base(message) { }

		/// <summary>
		/// Skapar ett nytt undantag med defnerat meddelande och inre undantag
		/// </summary>
		/// <param name="message">Undantagsmeddelandet</param>
		/// <param name="innerException">Det underliggande undantget</param>
        public LanguageNotSupportedException(string message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Skapar ett nytt undantag som deserialiseras med data som kommer från angiven ström.
        /// </summary>
        /// <param name="info">Data med serialiseringsinormation</param>
        /// <param name="context">Serialiseringskontext</param>
        protected LanguageNotSupportedException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }
    }

}
