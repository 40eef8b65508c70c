/*
 * Describes every network interface as a "nic" element under an "ipconfig" root, holding
 * "property" children named dns, gateway, dhcp, ip and netmask, always in that order. Each address
 * yields its own child, so an interface with two DNS servers gets two dns entries. One try block
 * covers the whole loop, so an exception on one interface skips all the interfaces after it, while
 * the earlier ones stay in the output.
 */
using System;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class IpConfigTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        public IpConfigTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            try
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface nic in nics)
                {
                    var element = new XElement("nic");
                    _root.Add(element);
                    // An interface with no addresses still yields a nic element that carries only
                    // its name.
                    element.SetAttributeValue("name", nic.Name);

                    var ipProperties = nic.GetIPProperties();
                    foreach (var dnsAddress in ipProperties.DnsAddresses)
                    {
                        var property = new XElement("property");
                        property.SetAttributeValue("name", "dns");
                        property.SetAttributeValue("value", dnsAddress);
                        element.Add(property);
                    }

                    foreach (var address in ipProperties.GatewayAddresses)
                    {
                        var property = new XElement("property");
                        property.SetAttributeValue("name", "gateway");
                        property.SetAttributeValue("value", address.Address);
                        element.Add(property);
                    }

                    foreach (var address in ipProperties.DhcpServerAddresses)
                    {
                        var property = new XElement("property");
                        property.SetAttributeValue("name", "dhcp");
                        property.SetAttributeValue("value", address);
                        element.Add(property);
                    }

                    foreach (var address in ipProperties.UnicastAddresses)
                    {
                        var property = new XElement("property");
                        property.SetAttributeValue("name", "ip");
                        property.SetAttributeValue("value", address.Address);
                        element.Add(property);
                    }

                    // This is a second pass over the same unicast addresses, emitting one netmask
                    // per address in the same order as the ip entries, so the nth netmask belongs
                    // to the nth ip.
                    foreach (var address in ipProperties.UnicastAddresses)
                    {
                        var property = new XElement("property");
                        property.SetAttributeValue("name", "netmask");
                        property.SetAttributeValue("value", address.IPv4Mask);
                        element.Add(property);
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

        public string Name { get { return "ipconfig"; } }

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
