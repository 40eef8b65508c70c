using System;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.LdcQGen
{
    /// <summary>
    /// Parses expressions written in the QGen syntax to YAQL.
    /// </summary>
    public class ExpressionParser
    {
        /// <summary>
        /// A copy of the LDC data model XML. Typically passed from the
        /// LDC application.
        /// </summary>
        XElement _dataStructure;

        /// <summary>
        /// Initializes the parser with a copy of the LDC Data model XML data.
        /// Normally passed as a parameter from the LDC application.
        /// </summary>
        /// <param name="dataStructure">LDC Data model XML.</param>
        public ExpressionParser(XElement dataStructure)
        {
            // A null model is rejected here so that Parse and ParseOptionQuery can always
            // serialize the stored model without a null check.
            if (dataStructure == null)
            {
                throw new ArgumentException(
                    "dataStructure must be specified.");
            }

            _dataStructure = dataStructure;
        }

        /// <summary>
        /// Converts expressions written in QGen syntax to YAQL.
        /// </summary>
        /// <param name="expression">A QGen xpression.</param>
        /// <param name="table">The table this expression will be evaluated in.</param>
        /// <returns>The YAQL equivalent of the input expression.</returns>
        public string Parse(string expression, string table)
        {
            // The table is checked before the expression, so a blank table throws even when the
            // expression is empty.
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new ArgumentException("table must be specified.");
            }

            dynamic expressionParser = null;
            dynamic parsedExpression = null;

            // The double negation reduces to "expression is null, empty or whitespace", which
            // yields an empty string without creating any COM object.
            if (!string.IsNullOrWhiteSpace(expression) == false)
            {
                return string.Empty;
            }

            try
            {
                // A new COM instance is created for every call and released in finally, so no COM
                // state is shared between calls or threads.
                expressionParser = LdcInterop.CreateObject("LDCQueryGenerator.ExpressionParser");

                // Do the work.
                parsedExpression = expressionParser.Parse(_dataStructure.ToString(), table, expression.ToLower());
                // The XML is read into a managed string before finally releases the result object,
                // which is why it is copied here first.
                string parsedExpressionXml = parsedExpression.XML;
                return parsedExpressionXml;
            }
            finally
            {
                // Excplicitly release COM resources.
                if (expressionParser != null && Marshal.IsComObject(expressionParser))
                {
                    // Each release runs only when its object was actually assigned, so a failed
                    // creation or parse still releases whatever exists.
                    Marshal.ReleaseComObject(expressionParser);
                }

                if (parsedExpression != null && Marshal.IsComObject(parsedExpression))
                {
                    Marshal.ReleaseComObject(parsedExpression);
                }
            }
        }

        /// <summary>
        /// Converts expressions written in Option query syntax to YAQL.
        /// </summary>
        /// <param name="expression">A QGen xpression.</param>
        /// <param name="table">The table the expression will be evaluated in</param>
        /// <returns>The YAQL equivalent of the input expression.</returns>
        public string ParseOptionQuery(string expression, string table)
        {
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new ArgumentException("table must be specified.");
            }

            dynamic expressionParser = null;
            dynamic parsedExpression = null;

            if (!string.IsNullOrWhiteSpace(expression) == false)
            {
                return string.Empty;
            }

            try
            {
                // This goes through the same ProgID as Parse; only the method called on the
                // component differs.
                expressionParser = LdcInterop.CreateObject("LDCQueryGenerator.ExpressionParser");

                // Do the work.
                parsedExpression = expressionParser.ParseOptionQuery(_dataStructure.ToString(), table, expression.ToLower());
                string parsedExpressionXml = parsedExpression.XML;
                return parsedExpressionXml;
            }
            finally
            {
                // Excplicitly release COM resources.
                if (expressionParser != null && Marshal.IsComObject(expressionParser))
                {
                    Marshal.ReleaseComObject(expressionParser);
                }

                if (parsedExpression != null && Marshal.IsComObject(parsedExpression))
                {
                    Marshal.ReleaseComObject(parsedExpression);
                }
            }
        }
    }
}
