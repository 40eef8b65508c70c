/*
 * Holds the stored procedures read from the database structure's "procedure" elements, wrapping
 * each in a StoredProcedure keyed by its lowercased name. Procedures can be read by position,
 * found by name through a case-insensitive scan, enumerated, or gathered back into an XML array;
 * none are added or removed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
	public sealed class StoredProcedureCollection
	{
		private Dictionary<string, StoredProcedure> _items =
			new Dictionary<string, StoredProcedure>();

		internal StoredProcedureCollection(Database database)
		{
			if (database == null) {
				throw new ArgumentException("database must be specified.");
			}
			Database = database;
			foreach (XElement element in Database.DatabaseStructure.Elements("procedure")) {
				var procedure = new StoredProcedure(database, element);
				// Lowercasing the key means two procedures whose names differ only in case make
				// Dictionary.Add throw during construction.
				_items.Add(procedure.Name.ToLower(), procedure);
			}
		}

		public StoredProcedure this[int index] {
			get {
				if (index < 0 || index >= _items.Count) {
					throw new IndexOutOfRangeException();
				}
				// ElementAt walks the values, so position follows the dictionary's enumeration
				// order and costs time proportional to the index.
				return _items.Values.ElementAt(index);
			}
		}

		public StoredProcedure this[string name] {
			get {
				var procedure = this.Lookup(name);
				if (procedure == null) {
					throw new ArgumentOutOfRangeException(string.Format("The collection does not contain the stored procedure '{0}'.", name));
				}
				return procedure;
			}
		}

		public int Count {
			get { return _items.Count; }
		}

		public Database Database { get; private set; }

		public XElement[] Xml {
			get {
				var list = new List<XElement>();
				foreach (var procedure in _items.Values) {
					list.Add(procedure.Xml);
				}
				return list.ToArray();
			}
		}

		public List<StoredProcedure>.Enumerator GetEnumerator()
		{
			return _items.Values.ToList().GetEnumerator();
		}

		public StoredProcedure Lookup(string name)
		{
			// Scans every procedure instead of using the lowercased key, returning null when none
			// matches.
			return _items.Values.ToList().FirstOrDefault(
				i => string.Compare(i.Name, name, true) == 0
			);
		}
	}
}
