/*
 * Reports that a named template cannot be applied to a named table; both names go into the
 * message.
 */
namespace Nordalix.Database.Administration.Core
{
    public class TemplateDoesNotApplyToTableException : TemplateException
    {
        public TemplateDoesNotApplyToTableException(string templateName, string tableName)
            : base(string.Format("The '{0}' does not apply to the '{1}' table.", templateName, tableName))
        {
        }
    }
}
