using System;

namespace Nordalix.Database.Ldc
{
	/// <summary>
	/// Thrown when a stored procedure could not be executed.
	/// </summary>
	[Serializable]
	public class StoredProcedureExecutionException : Exception
	{
		/// <summary>
		/// Gets the name of the stored procedure which caused this Exception.
		/// </summary>
		public string ProcedureName { get; set; }

		/// <summary>
		/// Initializes a new instance of thestoredProcedureExecutionException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		public StoredProcedureExecutionException(string procedureName)
		{
			// No message is passed, so the base Exception supplies its default message.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Initializes a new instance of the storedProcedureExecutionException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		/// <param name="message">The Exception message.</param>
		public StoredProcedureExecutionException(string procedureName, string message)
			: base(message)
		{
			// The procedure name is kept separately because the message need not contain it.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Initializes a new instance of the storedProcedureExecutionException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		/// <param name="message">The Exception message.</param>
		/// <param name="inner">The inner Exception, if any.</param>
		public StoredProcedureExecutionException(string procedureName, string message, Exception inner)
			: base(message, inner)
		{
			// Used by StoredProcedure.Execute to wrap a COM error, keeping it as the inner
			// exception.
			this.ProcedureName = procedureName;
		}
	}
}
