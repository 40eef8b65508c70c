/*
 * Embeds an external XML file, named on the command line, inside an "externalXml" element whose
 * filename attribute records the path. That attribute is set in the constructor, so it appears
 * even when loading fails.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class ReadXmlTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;
        string _filename;
        
        public ReadXmlTask(string filename)
        {
            _filename = filename;
            _root = new XElement(Name);
            _root.SetAttributeValue("filename", _filename);
        }

        public void Execute()
        {
            try
            {
                // The whole file is parsed before anything is added, so a missing or malformed
                // file adds no content and only logs the error.
                var externalXml = XElement.Load(_filename);
                _root.Add(externalXml);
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

        public string Name { get { return "externalXml"; } }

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
