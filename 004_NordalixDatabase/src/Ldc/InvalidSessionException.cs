using System;

namespace Nordalix.Database.Ldc
{
	/// <summary>
	/// Thrown when a session identifier is not a valid, logged in session.
	/// </summary>
	[Serializable]
	public class InvalidSessionException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the InvalidSessionException object.
		/// </summary>
		/// <param name="message">The Exception message.</param>
		public InvalidSessionException(string message)
			: base(message)
		{
		}
	}
}
