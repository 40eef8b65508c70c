using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Full.Interfaces
{
    /// <summary>
    /// An item with an id and a state.
    /// </summary>
    public interface IItem
    {
        int Id { get; }

        ItemState State { get; }
    }
}
