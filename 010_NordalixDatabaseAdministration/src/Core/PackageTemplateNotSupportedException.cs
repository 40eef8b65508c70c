/*
 * Prefixes a caller-supplied detail with a fixed note that the package template is not supported.
 */
namespace Nordalix.Database.Administration.Core
{
    public class PackageTemplateNotSupportedException : TemplateException
    {
        public PackageTemplateNotSupportedException(string message)
            : base(string.Format("The package template is not supported. {0}", message))
        {
        }
    }
}
