/*
 * Holds constants and static helpers for the add-in. They cover the report type string that the
 * report factory in Addin reports as its Type, the event log source, and default sizes. The
 * helpers delete files, format numbers, load embedded icons, read the settings that can disable
 * report export, and write event log entries. The only shared state is the list of loaded icons,
 * which is guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using WeltaNex.Dialogs;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Microsoft.Win32;

namespace WeltaNex
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static class Jalvedor
    {
        public const int cDefaultMargin = 100;

        public const string cEventLogSource = "Brightwater Jalvedor 2.0";
        public const string cReportType = "limeReportWeltaNex.Report";

        public const int cEditPageSize = 500;

        // Keeps loaded icons reachable so their handles stay valid for callers.
        private static readonly List<Icon> s_LoadedIcons = new List<Icon>();

        public static void DebugPrint(Exception pError)
        {
        }

        public static void DebugPrint(string sMessage)
        {
        }

        /// <summary>
        /// An empty name or a missing file is ignored, and any exception, including the one from a
        /// null name at Length, is passed to DebugPrint instead of being thrown.
        /// </summary>
        public static void DeleteFile(string sFilename)
        {
            try
            {
                if (sFilename.Length > 0 && File.Exists(sFilename))
                {
                    File.Delete(sFilename);
                }
            }
            catch (Exception ex)
            {
                DebugPrint(ex);
            }
        }

        /// <summary>
        /// Values strictly between -1000 and 1000 use plain ToString, because "0,0" would pad 5 to
        /// "05". Larger magnitudes get the current culture's group separator, e.g. 1234567 becomes
        /// "1,234,567" under an English culture.
        /// </summary>
        public static string Format(int nValue)
        {
            if (nValue < 1000 && nValue > -1000)
            {
                return nValue.ToString();
            }
            return $"{nValue:0,0}";
        }

        public static IntPtr GetAddinIconHandle(string sName)
        {
            Icon        tIcon    = null;
            IntPtr      tHandle  = new IntPtr(0);
            Assembly    assembly = Assembly.GetExecutingAssembly();
            
            try
            {
                // Before the icon is loaded, every embedded resource name is shown in a message
                // box.
                string[] namesOfResources = assembly.GetManifestResourceNames();

                string   messageText      = "";
                messageText += $"Found {namesOfResources.Length} resources\r\n";
                messageText += "----------\r\n";

                foreach (string nameOfResource in namesOfResources)
                {
                    messageText += nameOfResource + "\r\n";
                }

                AddinLocalizer.MessageBox(messageText);

                // sName must be a full manifest resource name; if it is absent the stream is null,
                // the Icon constructor throws, and the catch shows the error and returns
                // IntPtr.Zero.
                tIcon = new Icon(assembly.GetManifestResourceStream(sName));

                if (tIcon != null)
                {
                    lock (s_LoadedIcons)
                    {
                        s_LoadedIcons.Add(tIcon);
                    }
                    tHandle = tIcon.Handle;
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            return tHandle;
        }

        /// <summary>
        /// Export stays enabled unless a setting disables it. The database-wide
        /// Application/DisableExport is read first, and only if it still allows export is the
        /// explorer's DisableExport for the report's class read. A value that converts to a nonzero
        /// integer disables export; null, 0 or an unconvertible value such as "abc" keeps it
        /// enabled.
        /// </summary>
        public static bool IsExportEnabled(Report pReport)
        {
            ComReferences tReferences       = new ComReferences();
            Lime.Explorer tExplorer         = null;
            LDE.Settings  tDatabaseSettings = null;
            object        tSettingValue     = null;
            bool          bIsExportEnabled  = true;

            try
            {
                // This call is outside the inner try blocks, so an exception from GetSetting
                // propagates to the caller after finally releases the references.
                tSettingValue = LimeInterop.Database.GetSetting("Application", "DisableExport", 0L);

                try
                {
                    if (tSettingValue != null && Convert.ToInt32(tSettingValue, CultureInfo.InvariantCulture) != 0)
                    {
                        bIsExportEnabled = false;
                    }
                }
                catch
                {
                    // if we couldn't convert the value for any reason, we should not
                    // disable the report export option (we're only controlling it if
                    // we're sure we should).
                    bIsExportEnabled = true;
                }

                try
                {
                    if (bIsExportEnabled)
                    {
                        tExplorer = tReferences.AddRef(LimeInterop.Explorers.Item(pReport.Class));
                        if (tExplorer != null)
                        {
                            tDatabaseSettings = tReferences.AddRef(tExplorer.Settings);
                            if (tDatabaseSettings != null)
                            {
                                tSettingValue = tDatabaseSettings.Read("DisableExport", 0L);
                                if (tSettingValue != null && Convert.ToInt32(tSettingValue, CultureInfo.InvariantCulture) != 0)
                                {
                                    bIsExportEnabled = false;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // A failure looking up the explorer or its settings keeps export enabled.
                    bIsExportEnabled = true;
                }
            }
            finally
            {
                tReferences.Terminate();
            }

            return bIsExportEnabled;
        }

        public static bool IsNumeric(object pObject)
        {
            bool bResult = false;

            if (null != pObject)
            {
                // Parsing uses the current culture with double.TryParse's default styles, so "1e3"
                // counts as numeric and, under an English culture, so does "1,000"; null is not
                // numeric.
                bResult = double.TryParse(pObject.ToString(), out _);
            }

            return bResult;
        }

        public static void WriteEventLogEntry(string sMessage, EventLogEntryType nType)
        {
            // An entry is written only when the source is already registered, because the source
            // is never created here.
            if (EventLog.SourceExists(cEventLogSource))
            {
                EventLog.WriteEntry(cEventLogSource, sMessage, nType);
            }
        }
    }
}
