using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Nordalix.Database.Ldc
{
	/// <summary>
	/// Represents a stored procedure in the database.
	/// </summary>
	public sealed class StoredProcedure
	{
		private string _databaseName;
		private string _serverName;
		private ProcedureParameterCollection _parameters;

		/// <summary>
		/// Name of the stored procedure.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Contains the input parameters associated with calling the stored procedure.
		/// </summary>
		public ProcedureParameterCollection Parameters
		{
			get
			{
				// Created on first access, so a procedure with no parameters never allocates the
				// collection.
				if (_parameters == null)
				{
					_parameters = new ProcedureParameterCollection();
				}
				return _parameters;
			}
		}

		/// <summary>
		/// Initializes a new instance of the StoredProcedure class.
		/// </summary>
		/// <param name="databaseName">Name of database to connect to.</param>
		/// <param name="procedureName">Name of stored procedure to execute.</param>
		public StoredProcedure(string databaseName, string procedureName)
			: this(null, databaseName, procedureName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the StoredProcedure class.
		/// </summary>
		/// <param name="serverName">Name of LDC server to connect to.</param>
		/// <param name="databaseName">Name of database to connect to.</param>
		/// <param name="procedureName">Name of stored procedure to execute.</param>
		public StoredProcedure(string serverName, string databaseName, string procedureName)
		{
			_serverName = serverName;
			_databaseName = databaseName;
			this.Name = procedureName;
		}

		/// <summary>
		/// Executes the stored procedure.
		/// </summary>
		/// <returns>A result containing the returned data and output parameters.</returns>
		public ProcedureResult Execute()
		{
            dynamic dba = null;
			ProcedureResult retval = null;
			try
			{
				dba = LdcInterop.CreateObject("LDC.DatabaseAccess", _serverName);
				dba.Database = _databaseName;
				dba.DatasetFormat = 2;	// Www.Xml
				dba.Procedure = this.Name;

				foreach (ProcedureParameter parameter in Parameters)
				{
					// Every parameter is sent as an input, including InOut ones, so their initial
					// value reaches the procedure.
					dba.InputValue[parameter.Name] = parameter.Value;
				}

				dynamic xml = dba.ExecuteProcedure();

				retval = new ProcedureResult();
				// The component returns the result set as one XML string because DatasetFormat is
				// 2; a malformed string throws XmlException here, which the COM handler does not
				// catch.
				retval.Data = XElement.Parse(xml);

				// Output values are read only after execution, and only for InOut parameters,
				// keyed by the same name used for input.
				foreach (ProcedureParameter parameter in Parameters)
				{
					if (parameter.Direction == ParameterDirection.InOut)
					{
						retval.OutputParameters.Add(parameter.Name, dba.OutputValue[parameter.Name]);
					}
				}
				// The cast makes a non-int ReturnValue fail here, after Data and the output
				// parameters have been filled.
				retval.ReturnValue = (int)dba.ReturnValue;
			}
			catch (COMException ex)
			{
				switch(ex.ErrorCode)
				{
					// LDC_E_NODATA
					case -2147217887:
						// Only this error code with this message prefix is reported as a missing
						// procedure; any other no-data failure falls through to return retval.
						if(ex.Message.StartsWith("Could not find stored procedure"))
						{
							throw new StoredProcedureNotFoundException(this.Name);
						}
						// Returns whatever result was built before the COM call failed, which is
						// null when ExecuteProcedure itself raised the error.
						return retval;
					// LDC_E_SERVER
					case -2130492517:
						// This error code is always reported as a missing database, whatever the
						// underlying cause.
						throw new DatabaseNotFoundException(_databaseName);
				}

				// Every COM error not handled above is wrapped, keeping the original as the inner
				// exception; non-COM exceptions propagate unwrapped.
				throw new StoredProcedureExecutionException(this.Name, "Error executing stored procedure.", ex);
			}
			finally
			{
				if (dba != null && Marshal.IsComObject(dba))
				{
					// Releases the COM object on every path, including throws, so the component is
					// not left alive until finalization.
					Marshal.FinalReleaseComObject(dba);
				}
			}

			return retval;
		}

		/// <summary>
		/// See <see cref="Object.ToString()">Object.ToString()</see>
		/// </summary>
		/// <returns>The name of the stored procedure</returns>
		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// A strongly typed stored procedure parameter, which also handles storage
	/// and retrieval of the parameter as xml.
	/// </summary>
	public sealed class ProcedureParameter
	{
		/// <summary>
		/// Name of the parameter in the form "@ParameterName".
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Value to be sent as the parameter to the stored procedure when executed.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// In or Out, if Out the stored procedure must expect it.
		/// </summary>
		public ParameterDirection Direction { get; set; }

		/// <summary>
		/// Data type of the parameter.
		/// </summary>
		public VarEnum DataType { get; private set; }

		/// <summary>
		/// Maps a CLR value to the variant type sent to the component; null maps to VT_NULL and any
		/// type not listed throws.
		/// </summary>
		private static VarEnum GetVarType(object value)
		{
			if (value == null)
			{
				return VarEnum.VT_NULL;
			}

			var type = value.GetType();

			#region Switch equivalent

			// Int64 is also mapped to VT_I4, so a value outside the 32-bit range keeps a type tag
			// that cannot hold it.
			if (type == typeof(Int32) ||
				type == typeof(Int64))
			{
				return VarEnum.VT_I4;
			}

			if (type == typeof(Single))
			{
				return VarEnum.VT_R4;
			}

			if (type == typeof(Double))
			{
				return VarEnum.VT_R8;
			}

			if (type == typeof(Decimal))
			{
				return VarEnum.VT_DECIMAL;
			}

			if (type == typeof(DateTime))
			{
				return VarEnum.VT_DATE;
			}

			if (type == typeof(Boolean))
			{
				return VarEnum.VT_BOOL;
			}

			if (type == typeof(Byte))
			{
				return VarEnum.VT_UI1;
			}

			if (type == typeof(String))
			{
				return VarEnum.VT_BSTR;
			}

			// Matches only a bare object instance, not subclasses; every other type falls to the
			// exception.
			if (value.GetType() == typeof(Object))
			{
				return VarEnum.VT_VARIANT;
			}
			#endregion Switch equivalent
			else
			{
				throw new ArgumentException("Unsupported data type.", "value");
			}
		}

		internal ProcedureParameter(string name, object value, VarEnum dataType, ParameterDirection direction)
		{
			this.Name = name;
			this.DataType = dataType;
			this.Direction = direction;
			// Booleans are stored as the strings "-1" and "0", the variant true and false values;
			// a null or non-Boolean value here throws on the cast.
			if (this.DataType == VarEnum.VT_BOOL)
			{
				this.Value = (Boolean)value ? "-1" : "0";
			}
			else
			{
				this.Value = value;
			}
		}

		internal ProcedureParameter(string name, object value, VarEnum dataType)
			: this(name, value, dataType, ParameterDirection.In)
		{
		}

		internal ProcedureParameter(string name, object value)
			: this(name, value, GetVarType(value), ParameterDirection.In)
		{
		}

		internal ProcedureParameter(string name, object value, ParameterDirection direction)
			: this (name, value, GetVarType(value), direction)
		{
		}

		/// <summary>
		/// Explicit overload to convert a ProcedureParameter to a XML element
		/// as specified within the LDC.DatabaseAccess COM object.
		/// </summary>
		/// <param name="parameter">Parameter to convert to XML.</param>
		/// <returns>The XML representation of the parameter (eg. "parameter" element).</returns>
		public static explicit operator XElement(ProcedureParameter parameter)
		{
			// A null Value is written as an empty string, since it maps to VT_NULL.
			return new XElement("parameter",
					new XAttribute("name", parameter.Name),
					new XAttribute("value", parameter.Value == null ? String.Empty : parameter.Value.ToString()),
					new XAttribute("valuetype", ((int)parameter.DataType).ToString(CultureInfo.InvariantCulture)),
					new XAttribute("output", parameter.Direction == ParameterDirection.InOut ? "1" : "0")
				);
		}

		/// <summary>
		/// Returns the Xml representation of this ProcedureParameter as a string
		/// </summary>
		public override string ToString()
		{
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
	}

	/// <summary>
	/// Collection of stored procedure parameters.
	/// </summary>
	public sealed class ProcedureParameterCollection : IEnumerable<ProcedureParameter>
	{
		private Dictionary<string, ProcedureParameter> _parameters = new Dictionary<string, ProcedureParameter>();

		/// <summary>
		/// Adds a parameter with the desired name and value
		/// </summary>
		/// <param name="name">The stored procedure's parameter name</param>
		/// <param name="value">The desired value to send to the procedure</param>
		public void Add(string name, object value)
		{
			// Names are dictionary keys, so adding a name twice throws ArgumentException; names
			// are compared case-sensitively.
			_parameters.Add(name, new ProcedureParameter(name, value));
		}

		/// <summary>
		/// Adds a parameter with the desired name, value, and direction
		/// </summary>
		/// <param name="name">The stored procedure's parameter name</param>
		/// <param name="value">The desired value to send to the procedure</param>
		/// <param name="direction">The direction of the parameter. Does it send data to
		/// the procedure (ParameterDirection.In) or, if the procedure supports it, does it
		/// recieve data back from the procedure (ParameterDirection.InOut)</param>
		public void Add(string name, object value, ParameterDirection direction)
		{
			_parameters.Add(name, new ProcedureParameter(name, value, direction));
		}

		/// <summary>
		/// Adds a parameter with the desired name, value, and data type
		/// </summary>
		/// <param name="name">The stored procedure's parameter name</param>
		/// <param name="value">The desired value to send to the procedure</param>
		/// <param name="type">The desired Variant type of the parameter.
		/// The LDC uses these types when dealing with parameters.</param>
		public void Add(string name, object value, VarEnum type)
		{
			_parameters.Add(name, new ProcedureParameter(name, value, type));
		}

		/// <summary>
		/// Adds a parameter with the desired name, value, data type, and direction
		/// </summary>
		/// <param name="name">The stored procedure's parameter name</param>
		/// <param name="value">The desired value to send to the procedure</param>
		/// <param name="type">The desired Variant type of the parameter.
		/// The LDC uses these types when dealing with parameters.</param>
		/// <param name="direction">The direction of the parameter. Does it send data to
		/// the procedure (ParameterDirection.In) or, if the procedure supports it, does it
		/// recieve data back from the procedure (ParameterDirection.InOut)</param>
		public void Add(string name, object value, VarEnum type, ParameterDirection direction)
		{
			_parameters.Add(name, new ProcedureParameter(name, value, type, direction));
		}

		/// <summary>
		/// Removes a parameter based on its name.
		/// </summary>
		/// <param name="name">Name of the stored procedure's parameter.</param>
		public void Remove(string name)
		{
			// Removing a name that is not present does nothing.
			_parameters.Remove(name);
		}

		internal ProcedureParameterCollection()
		{
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Enumeration follows the dictionary's value order, which is not guaranteed to be
			// insertion order.
			return _parameters.Values.GetEnumerator();
		}

		/// <summary>
		/// Retrieves the enumerator for this collection.
		/// </summary>
		/// <returns>The cursor, used for iterating over this collection.</returns>
		public IEnumerator<ProcedureParameter> GetEnumerator()
		{
			return _parameters.Values.GetEnumerator();
		}
	}

	/// <summary>
	/// Contains the results, Xml and parameters, from the execution of a stored procedure.
	/// </summary>
	public sealed class ProcedureResult
	{
		private Dictionary<string, object> _outputParameters = new Dictionary<string, object>();

		/// <summary>
		/// Output parameters returned from the sproc.
		/// </summary>
		public Dictionary<string, object> OutputParameters
		{
			get { return _outputParameters; }
		}

		/// <summary>
		/// Xml representation of the sproc output data.
		/// </summary>
		public XElement Data { get; set; }

		/// <summary>
		/// Return value of the stored procedure.
		/// </summary>
		public int ReturnValue { get; set; }


		internal ProcedureResult()
		{
		}

		/// <summary>
		/// Builds a result from a serialized envelope whose root carries a returnvalue attribute
		/// and parameter child elements; a missing returnvalue throws.
		/// </summary>
		internal ProcedureResult(string xml, string data)
		{
			XElement envelope = XElement.Parse(xml, LoadOptions.None);
			this.ReturnValue = Int32.Parse(
				envelope.Attribute("returnvalue").Value,
				CultureInfo.InvariantCulture);

			foreach (XElement parameter in envelope.Elements("parameter"))
			{
				// Only parameters flagged with output "1" are kept, and their values stay strings
				// rather than typed objects.
				if (parameter.Attribute("output") != null &&
					parameter.Attribute("output").Value == "1")
				{
					_outputParameters.Add(
						parameter.Attribute("name").Value,
						(object)parameter.Attribute("value").Value);
				}
			}

			this.Data = XElement.Parse(data);
		}
	}

}
