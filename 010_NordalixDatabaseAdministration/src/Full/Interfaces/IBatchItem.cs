using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Full.Interfaces
{
    /// <summary>
    /// An item that puts itself into a <see cref="Batch"/> and writes its batch XML.
    /// </summary>
    public interface IBatchItem
    {
        ItemState State { get; }

        void CollectBatchItems(Batch batch);

        void CollectBatchXml(List<XElement> batch);
    }
}
