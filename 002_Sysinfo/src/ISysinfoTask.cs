/*
 * Contract for a unit of work that runs, then writes its results as XML.
 */
using System;
using System.Xml;

namespace Sysinfo
{
    public interface ISysinfoTask
    {
        void Execute();
        void WriteXml(XmlWriter writer);

        String Name { get; }
        Logger Logger { get; set; }

    }
}
