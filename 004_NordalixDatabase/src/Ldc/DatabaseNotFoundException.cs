using System;

namespace Nordalix.Database.Ldc
{
	/// <summary>
	/// Thrown when a database could not be found.
	/// </summary>
	[Serializable]
	public class DatabaseNotFoundException : Exception
	{
		/// <summary>
		/// Gets the name of the database which caused this Exception.
		/// </summary>
		public string DatabaseName { get; set; }

		/// <summary>
		/// Initializes a new instance of the DatabaseNotFoundException object.
		/// </summary>
		/// <param name="databaseName">The name of the database that could not be found.</param>
		public DatabaseNotFoundException(string databaseName)
		{
			this.DatabaseName = databaseName;
		}
	}
}
