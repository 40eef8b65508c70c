namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Base of every item of the full model; an item that is no attributed item runs its own
    /// change when the batch is executed.
    /// </summary>
    public abstract class Item
    {
        /// <summary>
        /// Runs the item's change; returns true when the database must be refreshed afterwards.
        /// </summary>
        internal virtual bool Execute(Batch batch)
        {
            return false;
        }
    }
}
