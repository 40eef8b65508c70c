namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when an item has already been
    /// added.
    /// </summary>
    public class ItemAlreadyAddedException : ItemException
    {
        /// <summary>
        /// Uses a fixed message when the type is not known.
        /// </summary>
        public ItemAlreadyAddedException()
            : base("An item of specified type has already been added.")
        {
        }

        /// <summary>
        /// Names only the item type.
        /// </summary>
        public ItemAlreadyAddedException(string itemType)
            : base(string.Format("An item of type {0} has already been added.", itemType))
        {
        }
        
        /// <summary>
        /// Names the item type and its id.
        /// </summary>
        public ItemAlreadyAddedException(string itemType, int itemId)
            : base(string.Format("An item of type {0} with id '{1}' has already been added.", itemType, itemId))
        {
        }
    }
}
