using System;

namespace Nordalix.Database.Ldc
{
	/// <summary>
	/// Thrown when a stored procedure could not be found.
	/// </summary>
	[Serializable]
	public class StoredProcedureNotFoundException : Exception
	{
		/// <summary>
		/// Gets the name of the stored procedure which caused this Exception.
		/// </summary>
		public string ProcedureName { get; set; }

		/// <summary>
		/// Initializes a new instance of thestoredProcedureNotFoundException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		public StoredProcedureNotFoundException(string procedureName)
		{
			// Thrown by StoredProcedure.Execute with only the name, so the base Exception supplies
			// the default message.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Initializes a new instance of the storedProcedureNotFoundException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		/// <param name="message">The Exception message.</param>
		public StoredProcedureNotFoundException(string procedureName, string message)
			: base(message)
		{
			// The procedure name is kept separately because the message need not contain it.
			this.ProcedureName = procedureName;
		}

		/// <summary>
		/// Initializes a new instance of the storedProcedureNotFoundException object.
		/// </summary>
		/// <param name="procedureName">The name of the stored procedure the Exception was thrown from.</param>
		/// <param name="message">The Exception message.</param>
		/// <param name="inner">The inner Exception, if any.</param>
		public StoredProcedureNotFoundException(string procedureName, string message, Exception inner)
			: base(message, inner)
		{
			// The inner exception carries the underlying failure when one is given.
			this.ProcedureName = procedureName;
		}
	}
}
