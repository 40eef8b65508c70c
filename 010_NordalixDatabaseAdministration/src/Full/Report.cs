/*
 * Represents one report as a File whose properties read and write named attributes through
 * GetAttribute and SetAttribute. Both constructors require the owning ReportCollection: one
 * creates a blank report and the other loads it from an XML element.
 */
using System;
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class Report : File
    {
        internal Report(Database database, ReportCollection reports)
            : base(database, reports)
        {
            // This check runs only after the base constructor has already received the reports
            // value, so a null collection reaches the base before this exception is thrown.
            if (reports == null)
            {
                throw new ArgumentException("reports must be specifed.");
            }

            Reports = reports;
        }

        internal Report(Database database, ReportCollection reports, XElement element)
            : base(database, reports, element)
        {
            if (reports == null)
            {
                throw new ArgumentException("reports must be specifed.");
            }

            Reports = reports;
        }

        public string A
        {
            get { return GetAttribute("a"); }
            set { SetAttribute("a", value); }
        }

        public string B
        {
            get { return GetAttribute("b"); }
            set { SetAttribute("b", value); }
        }

        public string C
        {
            get { return GetAttribute("c"); }
            set { SetAttribute("c", value); }
        }

        /// <summary>
        /// Overrides the base setting with false for reports.
        /// </summary>
        protected override bool CacheData
        {
            get { return false; }
        }

        public User CreatedBy
        {
            // The as cast gives null when the stored value is not a User, so callers must handle a
            // report with no creator.
            get { return GetAttribute("iduser", null) as User; }
        }

        protected override int FileTypeId
        {
            // This matches the value ReportCollection returns, so a report and its collection give
            // the same file type.
            get { return 114; }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public Policy Policy
        {
            get { return GetAttribute("idpolicy", null) as Policy; }
            set { SetAttribute("idpolicy", value); }
        }

        public string ProgId
        {
            get { return GetAttribute("progid"); }
            set { SetAttribute("progid", value); }
        }

        public ReportCollection Reports { get; private set; }

        public DateTime? Timestamp
        {
            get { return GetAttributeDate("timestamp"); }
        }
    }
}
