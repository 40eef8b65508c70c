/*
 * Writes every property of the WMI Win32_OperatingSystem and Win32_ComputerSystem instances as
 * name/value "property" children of the "operatingSystem" and "computerSystem" elements. Both
 * queries share one try block, so a failure in the operating-system part skips the computer-system
 * part entirely, while a failure in the second part keeps the first. The two loops apply the same
 * value rules: a null value becomes an empty string, a string array is joined, and anything else
 * is converted by XAttribute.
 */
using System;
using System.Management;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class SystemInformationTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        public SystemInformationTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            try
            {
                // Operating System
                var osElement = new XElement("operatingSystem");
                _root.Add(osElement);

                var osQuery = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                var searcherOs = new ManagementObjectSearcher(osQuery);

                // Properties of every returned instance go into the same element one after
                // another, with nothing marking where one instance ends and the next begins.
                foreach (ManagementObject result in searcherOs.Get())
                {
                    foreach (PropertyData property in result.Properties)
                    {
                        var element = new XElement("property");
                        osElement.Add(element);
                        element.SetAttributeValue("name", property.Name);

                        if (property.Value != null)
                        {
                            // The type check is exact, so only string[] is joined; for example,
                            // {"a", "b"} becomes "a, b". Other arrays fall through and are stored
                            // as their type name.
                            if (property.Value.GetType() == typeof(string[]))
                            {
                                element.SetAttributeValue("value", String.Join(", ", (string[])property.Value));
                            }
                            else
                            {
                                // Scalars are converted by XAttribute. WMI datetime properties
                                // arrive as strings and therefore stay in their raw WMI form.
                                element.SetAttributeValue("value", property.Value);
                            }
                        }
                        else
                        {
                            // An empty string is set here because a null value would remove the
                            // attribute, so every property gets a value attribute.
                            element.SetAttributeValue("value", "");
                        }
                    }
                }

                // Computer System
                var csElement = new XElement("computerSystem");
                _root.Add(csElement);

                var csQuery = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
                var searcherSystem = new ManagementObjectSearcher(csQuery);

                foreach (ManagementObject result in searcherSystem.Get())
                {
                    foreach (PropertyData property in result.Properties)
                    {
                        var element = new XElement("property");
                        csElement.Add(element);
                        element.SetAttributeValue("name", property.Name);

                        if (property.Value != null)
                        {
                            // This branch follows the same string-array rule as the
                            // operating-system loop above.
                            if (property.Value.GetType() == typeof(string[]))
                            {
                                element.SetAttributeValue("value", String.Join(", ", (string[])property.Value));
                            }
                            else
                            {
                                element.SetAttributeValue("value", property.Value);
                            }
                        }
                        else
                        {
                            element.SetAttributeValue("value", "");
                        }
                    }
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

        public string Name { get { return "systemInformation"; } }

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
