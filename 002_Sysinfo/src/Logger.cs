/*
 * Collects the errors the tasks report as "error" elements, each naming the task and its message,
 * under a "sysinfoLog" root that WriteXml writes out.
 */
using System.Xml.Linq;
using System.Xml;

namespace Sysinfo
{
    public class Logger
    {
        XElement _root;

        public Logger()
        {
            _root = new XElement("sysinfoLog");
        }

        public void Log(string taskName, string message)
        {
            var element = new XElement("error");
            _root.Add(element);
            element.SetAttributeValue("task", taskName);
            element.SetAttributeValue("message", message);
        }

        public void WriteXml(XmlWriter writer)
        {
            _root.WriteTo(writer);
        }
    }
}
