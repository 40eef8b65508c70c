/*
 * Carries what a stored procedure call returned: an integer return value, named output parameter
 * values and a data element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
	public sealed class StoredProcedureResult
	{
		public XElement Data {
			get;
			set;
		}

		public int ReturnValue {
			get;
			set;
		}

		public Dictionary<string, object> OutputParameters {
			get { return _outputParameters; }
		}
		private Dictionary<string, object> _outputParameters = new Dictionary<string, object>();

		/// <summary>
		/// Leaves Data null, ReturnValue 0 and no output parameters.
		/// </summary>
		internal StoredProcedureResult()
		{
		}

		/// <summary>
		/// A missing returnvalue attribute or a non-numeric value throws. Only parameter elements
		/// whose output attribute is exactly "1" are kept, their values stored as strings;
		/// duplicate names throw.
		/// </summary>
		internal StoredProcedureResult(string xml, string data)
		{
			var xdoc = XElement.Parse(xml);
			this.ReturnValue = int.Parse(
				xdoc.Attribute("returnvalue").Value,
				CultureInfo.InvariantCulture
			);
			foreach (var parameter in xdoc.Elements("parameter")) {
				if (parameter.Attribute("output") != null
				    && parameter.Attribute("output").Value == "1") {
					_outputParameters.Add(parameter.Attribute("name").Value, parameter.Attribute("value").Value);
				}
			}
			this.Data = XElement.Parse(data);
		}
	}
}
