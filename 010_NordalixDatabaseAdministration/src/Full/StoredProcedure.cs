/*
 * Wraps one procedure element of the database's XML description. The constructor reads its name
 * and builds the parameter collection, and Xml writes the element back out. Execute hands each
 * parameter to a procedure of the database access component through AddTo, runs it, and copies the
 * component's result into a StoredProcedureResult.
 */
using System;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core.Utils;
using Ldc = Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A stored procedure of the database (&lt;procedure name system&gt; with its
    /// &lt;parameter&gt; children); executed through the database access component.
    /// </summary>
    public class StoredProcedure
    {
        internal StoredProcedure(Database database, XElement element)
        {
            // A null database or element is rejected at once, so Database and Element are never
            // null after construction.
            if (database == null)
            {
                throw new ArgumentException("database must be specified.");
            }
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Database = database;
            Element = element;
            // Name is read once here; later changes to the element's name attribute do not show in
            // Name.
            Name = element.GetAttributeValueString("name");
            Parameters = new StoredProcedureParameterCollection(this);
        }

        public Database Database { get; private set; }

        public bool IsSystem
        {
            // Unlike Name, the system flag is read from the element on every call.
            get { return Element.GetAttributeValueBool("system"); }
        }

        public string Name { get; private set; }

        public StoredProcedureParameterCollection Parameters { get; private set; }

        public XElement Xml
        {
            get
            {
                // Builds a new element from Name, the system flag as 1 or 0, and the parameters'
                // XML, so other attributes of the loaded element are not carried over.
                return new XElement("procedure",
                    new XAttribute("name", Name),
                    new XAttribute("system", IsSystem ? 1 : 0),
                    Parameters.Xml);
            }
        }

        internal XElement Element { get; private set; }

        /// <summary>
        /// Runs the procedure in the database with the parameters' values; the result holds the
        /// rows, the return value and the values of the InOut parameters.
        /// </summary>
        public StoredProcedureResult Execute()
        {
            // Server and database name come from the owning Database, and parameters are added in
            // the collection's order.
            var procedure = new Ldc.StoredProcedure(Database.Server, Database.Name, Name);
            foreach (StoredProcedureParameter parameter in Parameters)
            {
                parameter.AddTo(procedure.Parameters);
            }

            Ldc.ProcedureResult result = procedure.Execute();
            // A null component result is passed on as null, so callers must check it before
            // reading rows or outputs.
            if (result == null)
            {
                return null;
            }

            var procedureResult = new StoredProcedureResult { Data = result.Data, ReturnValue = result.ReturnValue };
            // Each output parameter is copied by its key into the result's own collection.
            foreach (var output in result.OutputParameters)
            {
                procedureResult.OutputParameters.Add(output.Key, output.Value);
            }
            return procedureResult;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
