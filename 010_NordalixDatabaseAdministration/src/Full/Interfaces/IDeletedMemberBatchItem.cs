using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full.Interfaces
{
    /// <summary>
    /// A removed membership link, sent apart from the removed items.
    /// </summary>
    public interface IDeletedMemberBatchItem
    {
        XElement DeletedMemberBatchXml { get; }
    }
}
