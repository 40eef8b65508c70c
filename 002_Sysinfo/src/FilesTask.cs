/*
 * Records file names and file versions from two folders under Program Files and from a fixed list
 * of control libraries in the system directory, under a "files" root with three child elements.
 * Each section has its own try block, so a failure in one does not stop the others. Each child
 * element is added before its scan starts, so a failed section still appears, empty or partly
 * filled. The catch blocks call the logger without a null check, so Logger must be set before
 * Execute.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Sysinfo
{
    class FilesTask : ISysinfoTask
    {
        XElement _root;
        Logger _logger;

        /// <summary>
        /// The file name is lower-cased before the lookup, so every entry here must be lower case;
        /// a file named "MSCOMCTL.OCX" matches "mscomctl.ocx".
        /// </summary>
        readonly string[] WINDOWS_FORMS_FILES = {"mscomctl.ocx", "mscomct2.ocx", "fm20.dll", "comctl32.dll", "comctl32.ocx"};

        public FilesTask()
        {
            _root = new XElement(Name);
        }

        public void Execute()
        {
            try
            {
                DirectoryInfo pfFolderInfo = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Nordalix"));
                XElement nordalixElement = new XElement("nordalix");
                _root.Add(nordalixElement);
                // If the folder does not exist, GetFiles throws DirectoryNotFoundException and
                // this section's element stays empty in the output.
                TraverseDirectoryTree(pfFolderInfo, nordalixElement);
            }
            catch (Exception e)
            {
                _logger.Log(Name, e.Message);
            }

            try
            {
                DirectoryInfo pfCommonFolderInfo = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Common Files", "Nordalix"));
                XElement commonFilesElement = new XElement("commonFiles");
                _root.Add(commonFilesElement);
                TraverseDirectoryTree(pfCommonFolderInfo, commonFilesElement);
            }
            catch (Exception e)
            {
                _logger.Log(Name, e.Message);
            }

            try
            {
                DirectoryInfo systemFolder = new DirectoryInfo(Environment.SystemDirectory);
                XElement windowsFormsElement = new XElement("windowsForms");
                _root.Add(windowsFormsElement);
                FindWindowsFormsFiles(systemFolder, windowsFormsElement);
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

        public string Name { get { return "files"; } }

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
        /// Depth-first walk that places a directory's files first as "file" children, then each
        /// subdirectory as a "directory" child holding its own contents, so the XML nests like the
        /// folder tree. For example, a file bin\a.dll under the root becomes directory name="bin"
        /// containing file name="a.dll". An exception at any depth, such as access being denied,
        /// propagates to the caller's catch and ends the whole section.
        /// </summary>
        private void TraverseDirectoryTree(DirectoryInfo rootDirectory, XElement rootElement)
        {
            foreach (FileInfo file in rootDirectory.GetFiles())
            {
                XElement fileElement = new XElement("file");
                rootElement.Add(fileElement);
                fileElement.SetAttributeValue("name", file.Name);
                var versionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                // Files without a version resource, such as text or config files, get no version
                // attribute rather than an empty one.
                if (versionInfo.FileVersion != null)
                {
                    fileElement.SetAttributeValue("version", versionInfo.FileVersion);
                }
            }

            foreach (DirectoryInfo directory in rootDirectory.GetDirectories())
            {
                XElement directoryElement = new XElement("directory");
                rootElement.Add(directoryElement);
                directoryElement.SetAttributeValue("name", directory.Name);
                TraverseDirectoryTree(directory, directoryElement);
            }
        }

        /// <summary>
        /// Only the top level of the directory is scanned. Matched files keep their on-disk casing
        /// in the name attribute.
        /// </summary>
        private void FindWindowsFormsFiles(DirectoryInfo rootDirectory, XElement rootElement)
        {
            foreach (FileInfo file in rootDirectory.GetFiles())
            {
                if (WINDOWS_FORMS_FILES.Contains(file.Name.ToLower()))
                {
                    XElement fileElement = new XElement("file");
                    rootElement.Add(fileElement);
                    fileElement.SetAttributeValue("name", file.Name);
                    var versionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                    if (versionInfo.FileVersion != null)
                    {
                        fileElement.SetAttributeValue("version", versionInfo.FileVersion);
                    }
                }
            }
        }
    }
}
