/*
 * Lists installed applications from the WMI Win32_Product class as "application" elements under an
 * "installedApplications" root, each carrying the name and version that WMI reports. The query
 * runs in Execute, and if enumeration fails partway, the applications already read stay in the
 * output.
 */
using System;
using System.Management;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class InstalledApplicationsTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        public InstalledApplicationsTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            try
            {
                var query = new ObjectQuery("SELECT * FROM Win32_Product");
                var searcher = new ManagementObjectSearcher(query);

                foreach (ManagementObject mo in searcher.Get())
                {
                    var element = new XElement("application");
                    _root.Add(element);
                    // A null WMI property leaves the attribute out, because SetAttributeValue with
                    // a null value removes the attribute instead of setting it.
                    element.SetAttributeValue("name", mo["Name"]);
                    element.SetAttributeValue("version", mo["Version"]);
                }
            }
            catch (Exception e)
            {
                _logger.Log(Name, e.Message);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            _root.WriteTo(writer);
        }

        public string Name { get { return "installedApplications"; } }

        public Logger Logger
        {
            get
            {
                return _logger;
            }
            set
            {
                _logger = value;
            }
        }
    }
}
