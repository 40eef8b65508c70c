/*
 * Describes one stored-procedure parameter. Name, value, type and direction are held by a
 * ProcedureParameter of the database component, and this class adds a Length of its own. The XML
 * constructor and every overload go through Create, which builds the component parameter inside a
 * temporary component procedure. Xml converts that parameter back to XML and appends the length.
 * AddTo copies it into a real procedure's collection before execution.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A parameter of a stored procedure: the database component's procedure parameter (its type
    /// mapping and XML form) with a length.
    /// </summary>
    public sealed class StoredProcedureParameter
    {
        private readonly ProcedureParameter _parameter;

        /// <summary>
        /// Reads &lt;parameter name value valuetype output length/&gt;.
        /// </summary>
        internal StoredProcedureParameter(XElement element)
        {
            // A missing valuetype attribute means VT_BSTR, so the value stays text. Only VT_BOOL
            // is read as a flag here. Every other type passes the raw string to Create with the
            // type given, which leaves any conversion to the component.
            var type = (VarEnum)element.GetAttributeValueInt("valuetype", (int)VarEnum.VT_BSTR);
            object value = element.GetAttributeValueString("value");
            if (type == VarEnum.VT_BOOL)
            {
                value = element.GetAttributeValueBool("value");
            }
            // The output attribute chooses between In and InOut only; this path never produces any
            // other direction.
            _parameter = Create(element.GetAttributeValueString("name"), value, type,
                element.GetAttributeValueBool("output") ? ParameterDirection.InOut : ParameterDirection.In);
            // A missing length gives 0, which Xml then leaves out.
            Length = element.GetAttributeValueInt("length", 0);
        }

        internal StoredProcedureParameter(string name, object value)
            : this(name, value, ParameterDirection.In, 0)
        {
        }

        internal StoredProcedureParameter(string name, object value, ParameterDirection direction)
            : this(name, value, direction, 0)
        {
        }

        internal StoredProcedureParameter(string name, object value, VarEnum type)
            : this(name, value, type, ParameterDirection.In, 0)
        {
        }

        internal StoredProcedureParameter(string name, object value, int length)
            : this(name, value, ParameterDirection.In, length)
        {
        }

        internal StoredProcedureParameter(string name, object value, VarEnum type, int length)
            : this(name, value, type, ParameterDirection.In, length)
        {
        }

        internal StoredProcedureParameter(string name, object value, ParameterDirection direction, int length)
        {
            // With no VarEnum given, Create passes a null type, so the component types the
            // parameter from the value itself.
            _parameter = Create(name, value, null, direction);
            Length = length;
        }

        internal StoredProcedureParameter(string name, object value, VarEnum type, ParameterDirection direction, int length)
        {
            _parameter = Create(name, value, type, direction);
            Length = length;
        }

        public VarEnum DataType
        {
            get { return _parameter.DataType; }
        }

        public ParameterDirection Direction
        {
            get { return _parameter.Direction; }
        }

        public int Length { get; private set; }

        public string Name
        {
            get { return _parameter.Name; }
        }

        public object Value
        {
            get { return _parameter.Value; }
        }

        public XElement Xml
        {
            get
            {
                // The conversion to XElement belongs to the component. The length attribute is
                // appended only when Length is positive, so a length of 0 or below never appears
                // in the XML.
                XElement element = (XElement)_parameter;
                if (Length > 0)
                {
                    element.Add(new XAttribute("length", Length.ToString(CultureInfo.InvariantCulture)));
                }
                return element;
            }
        }

        /// <summary>
        /// Adds the parameter to a procedure of the database component.
        /// </summary>
        internal void AddTo(ProcedureParameterCollection parameters)
        {
            // A flag is held as "-1"/"0" once mapped; the component maps it again from the flag.
            object value = DataType == VarEnum.VT_BOOL ? (object)("-1".Equals(Value)) : Value;
            // The component receives name, value, type and direction but not Length, so Length
            // only reaches the XML form.
            parameters.Add(Name, value, DataType, Direction);
        }

        /// <summary>
        /// The component's parameter, typed from the value unless a type is given.
        /// </summary>
        private static ProcedureParameter Create(string name, object value, VarEnum? type, ParameterDirection direction)
        {
            // A component procedure is built only to reach its Parameters collection, so the
            // component's own Add overloads do the typing and direction handling.
            ProcedureParameterCollection parameters = new Nordalix.Database.Ldc.StoredProcedure(null, name).Parameters;
            if (type == null)
            {
                parameters.Add(name, value, direction);
            }
            else
            {
                parameters.Add(name, value, type.Value, direction);
            }
            // The fresh collection holds only the parameter just added, so First returns it.
            return parameters.First();
        }
    }
}
