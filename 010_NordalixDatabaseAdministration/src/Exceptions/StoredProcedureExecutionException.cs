using System;

namespace Nordalix.Database.Administration.Exceptions
{
	/// <summary>
	/// Exception klass som kastas när något 
	/// misslyckats vid exekvering av den angivna stored proceduren
	/// </summary>
	[Serializable]
	public class StoredProcedureExecutionException : Exception
	{
		/// <summary>
		/// Namnet på den stored procedure som exceptionen gäller
		/// </summary>
		public string ProcedureName { get; set; }

		/// <summary>
		/// Utökad konstruktor
		/// </summary>
		/// <param name="procedureName">Namnet på den stored procedure som exceptionen gäller</param>
		public StoredProcedureExecutionException(string procedureName)
		{
			// The base message stays at the framework default here, so ProcedureName is the only
			// detail that is carried.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Utökad konstruktor
		/// </summary>
		/// <param name="procedureName">Namnet på den stored procedure som exceptionen gäller</param>
		/// <param name="message">Exception meddelandet</param>
		public StoredProcedureExecutionException(string procedureName, string message)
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
		public StoredProcedureExecutionException(string procedureName, string message, Exception inner)
			: base(message, inner)
		{
			// ProcedureName is a plain auto-property and has no deserialization constructor, so it
			// is not restored when the exception is deserialized.
			this.ProcedureName = procedureName;
		}
	}
}
