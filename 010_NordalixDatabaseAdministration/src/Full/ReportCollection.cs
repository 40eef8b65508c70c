/*
 * Holds a database's reports as a typed file collection. Each Report it makes has this collection
 * as its owner, whether it is created blank through Add or built from an XML element through
 * CreateItem.
 */
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class ReportCollection : FileCollection<Report>
    {
        internal ReportCollection(Database database)
            : base(database)
        {
        }

        protected override int FileTypeId
        {
            // This matches Report.FileTypeId.
            get { return 114; }
        }

        public Report Add()
        {
            var report = new Report(Database, this);
            Items.Add(report);
            _log.Info("Added report.");

            return report;
        }

        protected override Report CreateItem(XElement element)
        {
            return new Report(Database, this, element);
        }
    }
}
