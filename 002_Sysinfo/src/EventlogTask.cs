/*
 * Reads every entry of the event log with a fixed name into an "eventlog" element, one "entry"
 * child per record carrying its time, type, source and message. The constructor creates the root
 * and Execute fills it. WriteXml writes whatever the root holds at that moment, so calling it
 * before Execute gives an empty element.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class EventlogTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        public EventlogTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            try
            {

                // Any exception while opening or enumerating the log ends the loop, and entries
                // already added stay in the tree.
                EventLog log = new EventLog("Nordalix");
                foreach (EventLogEntry entry in log.Entries)
                {
                    var element = new XElement("entry");
                    _root.Add(element);
                    element.SetAttributeValue("time", entry.TimeGenerated);
                    element.SetAttributeValue("type", entry.EntryType);
                    element.SetAttributeValue("source", entry.Source);
                    element.SetAttributeValue("message", entry.Message);
                }
            }
            catch (Exception e)
            {
                // With no logger set, the error is dropped without a record.
                if (_logger != null)
                {
                    _logger.Log(Name, e.Message);
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            _root.WriteTo(writer);
        }

        public string Name { get { return "eventlog"; } }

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
