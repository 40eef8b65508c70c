using System;

namespace Nordalix.Database.Administration.Exceptions
{
	/// <summary>
	/// Exception klass som kastas när en angiven stored procedure 
	/// inte hittas i databasen
	/// </summary>
	[Serializable]
	public class StoredProcedureNotFoundException : Exception
	{
		/// <summary>
		/// Namnet på den stored procedure som exceptionen gäller
		/// </summary>
		public string ProcedureName { get; set; }

		/// <summary>
		/// Utökad konstruktor
		/// </summary>
		/// <param name="procedureName">Namnet på den stored procedure som exceptionen gäller</param>
		public StoredProcedureNotFoundException(string procedureName)
		{
			// No message is given, so the procedure name is the only thing identifying which
			// lookup failed.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Utökad konstruktor
		/// </summary>
		/// <param name="procedureName">Namnet på den stored procedure som exceptionen gäller</param>
		/// <param name="message">Exception meddelandet</param>
		public StoredProcedureNotFoundException(string procedureName, string message)
			: base(message)
		{
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Utökad konstruktor
		/// </summary>
		/// <param name="procedureName">Namnet på den stored procedure som exceptionen gäller</param>
		/// <param name="message">Exception meddelandet</param>
		/// <param name="inner">Inre exception</param>
		public StoredProcedureNotFoundException(string procedureName, string message, Exception inner)
			: base(message, inner)
		{
			// Like the other constructors, the name is stored as given, including null.
			this.ProcedureName = procedureName;
		}
	}
}
