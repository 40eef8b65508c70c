using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Full.Interfaces
{
    /// <summary>
    /// An item that can be copied into the simple model.
    /// </summary>
    public interface ISimpleConverter
    {
        SimpleItem ToSimple();
    }
}
