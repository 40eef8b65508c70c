/*
 * Holds a database's filters as a typed file collection. Add makes a blank Filter and CreateItem
 * builds one from an existing XML element, and both give the new filter this collection as its
 * owner.
 */
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class FilterCollection : FileCollection<Filter>
    {
        internal FilterCollection(Database database)
            : base(database)
        {
        }

        protected override int FileTypeId
        {
            get { return 111; }
        }

        public Filter Add()
        {
            var filter = new Filter(Database, this);
            // The filter joins Items before it is returned, so it already belongs to the
            // collection when the caller starts setting values.
            Items.Add(filter);
            _log.Info("Added filter.");

            return filter;
        }

        protected override Filter CreateItem(XElement element)
        {
            return new Filter(Database, this, element);
        }
    }
}
