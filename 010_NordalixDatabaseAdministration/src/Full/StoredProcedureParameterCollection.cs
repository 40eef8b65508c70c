/*
 * Keeps the parameters of one stored procedure, keyed by the name each parameter reports. They are
 * loaded either from the procedure's own "parameter" child elements or from a supplied element
 * sequence. They can then be read by position or name, enumerated, serialized back to XML, added
 * or removed. Every Add overload and Remove first checks the owning procedure's IsSystem flag and
 * throws for system procedures, so any new mutator should keep that guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
	public sealed class StoredProcedureParameterCollection
	{
		private Dictionary<string, StoredProcedureParameter> _parameters =
			new Dictionary<string, StoredProcedureParameter>();

		/// <summary>
		/// A procedure whose Element is null yields an empty collection rather than an error.
		/// </summary>
		internal StoredProcedureParameterCollection(StoredProcedure procedure)
		{
			if (procedure == null) {
				throw new ArgumentException("database must be specified.");
			}
			Procedure = procedure;
			if (Procedure.Element != null) {
				foreach (XElement element in Procedure.Element.Elements("parameter")) {
					var parameter = new StoredProcedureParameter(element);
					// Keys are the exact names, so a duplicate name in the XML makes
					// Dictionary.Add throw and aborts construction.
					_parameters.Add(parameter.Name, parameter);
				}
			}
		}

		/// <summary>
		/// Builds the collection from elements chosen by the caller instead of the procedure's own
		/// children; both arguments must be non-null.
		/// </summary>
		internal StoredProcedureParameterCollection(StoredProcedure procedure, IEnumerable<XElement> elements)
		{
			if (procedure == null) {
				throw new ArgumentException("database must be specified.");
			}
			if (elements == null) {
				throw new ArgumentException("elements must be specified.");
			}
			Procedure = procedure;
			foreach (XElement element in elements) {
				var parameter = new StoredProcedureParameter(element);
				_parameters.Add(parameter.Name, parameter);
			}
		}

		public StoredProcedureParameter this[int index] {
			get {
				if (index < 0 || index >= _parameters.Count) {
					throw new IndexOutOfRangeException();
				}
				// ElementAt walks the dictionary values, so position follows the dictionary's
				// enumeration order and each call costs time proportional to the index.
				return _parameters.Values.ElementAt(index);
			}
		}

		public StoredProcedureParameter this[string name] {
			get {
				// Goes through Lookup, so the match ignores case, and turns a miss into
				// ArgumentOutOfRangeException instead of returning null.
				var parameter = this.Lookup(name);
				if (parameter == null) {
					throw new ArgumentOutOfRangeException(string.Format("The collection does not contain the parameter '{0}'.", name));
				}
				return parameter;
			}
		}

		public int Count {
			get { return _parameters.Count; }
		}

		private StoredProcedure Procedure { get; set; }

		public XElement[] Xml {
			get {
				var list = new List<XElement>();
				foreach (var parameter in _parameters.Values) {
					list.Add(parameter.Xml);
				}
				return list.ToArray();
			}
		}

		public void Add(string name, object value)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			// The key is the name as given; adding a name already present makes Dictionary.Add
			// throw ArgumentException.
			_parameters.Add(name, new StoredProcedureParameter(name, value));
		}

		public void Add(string name, object value, ParameterDirection direction)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, direction));
		}

		public void Add(string name, object value, System.Runtime.InteropServices.VarEnum type)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, type));
		}

		public void Add(string name, object value, System.Runtime.InteropServices.VarEnum type, ParameterDirection direction)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			// Unlike the other overloads, this one passes length 0 explicitly to the five-argument
			// constructor.
			_parameters.Add(name, new StoredProcedureParameter(name, value, type, direction, 0));
		}

		public void Add(string name, object value, int length)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, length));
		}

		public void Add(string name, object value, ParameterDirection direction, int length)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, direction, length));
		}

		public void Add(string name, object value, System.Runtime.InteropServices.VarEnum type, int length)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, type, length));
		}

		public void Add(string name, object value, System.Runtime.InteropServices.VarEnum type, ParameterDirection direction, int length)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be added to system stored procedures.");
			}
			_parameters.Add(name, new StoredProcedureParameter(name, value, type, direction, length));
		}

		public List<StoredProcedureParameter>.Enumerator GetEnumerator()
		{
			// Enumerates a list copied from the values at call time, so changing the collection
			// during the loop does not disturb the enumerator.
			return _parameters.Values.ToList().GetEnumerator();
		}

		public StoredProcedureParameter Lookup(string name)
		{
			// string.Compare with ignoreCase true compares under the current culture; returns null
			// when no parameter matches.
			return _parameters.Values.ToList().FirstOrDefault(
				p => string.Compare(p.Name, name, true) == 0
			);
		}

		public void Remove(string name)
		{
			if (Procedure.IsSystem) {
				throw new Exception("Parameters cannot be removed from system stored procedures.");
			}
			// Removal uses the exact dictionary key, unlike Lookup, and does nothing when the name
			// is absent.
			_parameters.Remove(name);
		}
	}
}
