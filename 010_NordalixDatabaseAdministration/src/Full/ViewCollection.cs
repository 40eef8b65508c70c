/*
 * Holds a database's views as a typed file collection. Add makes a blank View and CreateItem
 * builds one from an XML element, and both give the view this collection as its owner.
 */
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class ViewCollection : FileCollection<View>
    {
        internal ViewCollection(Database database)
            : base(database)
        {
        }

        protected override int FileTypeId
        {
            get { return 112; }
        }

        public View Add()
        {
            var view = new View(Database, this);
            // The view is added to Items before it is returned to the caller.
            Items.Add(view);
            _log.Info("Added view.");

            return view;
        }

        protected override View CreateItem(XElement element)
        {
            return new View(Database, this, element);
        }
    }
}
