/*
 * Copies the values and subkeys of a fixed product registry key from the current-user and
 * local-machine hives into "hkcu" and "hklm" elements under a "registry" root. A missing key
 * leaves its element empty. Execute has no try block, so a registry exception leaves Execute
 * instead of reaching the logger.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Sysinfo
{
    class RegistryTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        public RegistryTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            var hkcu = new XElement("hkcu");
            _root.Add(hkcu);
            TraverseRegistryTree(Registry.CurrentUser.OpenSubKey(@"Software\Nordalix"), hkcu);

            var hklm = new XElement("hklm");
            _root.Add(hklm);
            // On a 64-bit system the machine-wide key is read from Wow6432Node, the view used by
            // 32-bit programs.
            if (Environment.Is64BitOperatingSystem)
            {
                TraverseRegistryTree(Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Nordalix"), hklm);
            }
            else
            {
                TraverseRegistryTree(Registry.LocalMachine.OpenSubKey(@"Software\Nordalix"), hklm);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            _root.WriteTo(writer);
        }

        public string Name { get { return "registry"; } }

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

        /// <summary>
        /// Recursive walk that places a key's values first as "value" children, then each subkey as
        /// a nested "key" element. OpenSubKey returns null for a missing or unopenable key, and the
        /// null check ends that branch.
        /// </summary>
        void TraverseRegistryTree(RegistryKey rootKey, XElement rootElement)
        {
            if (rootKey == null)
            {
                return;
            }

            foreach (var valueName in rootKey.GetValueNames())
            {
                var element = new XElement("value");
                rootElement.Add(element);
                element.SetAttributeValue("name", valueName);
                // Data is stored through XAttribute's conversion, so string data stays as is,
                // while binary data becomes "System.Byte[]" and multi-string data becomes
                // "System.String[]".
                element.SetAttributeValue("data", rootKey.GetValue(valueName, ""));
            }

            foreach (var subKeyName in rootKey.GetSubKeyNames())
            {
                var element = new XElement("key");
                rootElement.Add(element);
                element.SetAttributeValue("name", subKeyName);
                TraverseRegistryTree(rootKey.OpenSubKey(subKeyName), element);
            }
        }
    }
}
