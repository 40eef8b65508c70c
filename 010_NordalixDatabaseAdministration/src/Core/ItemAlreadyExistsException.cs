namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when an item already
    /// exists when trying to add an item to the list of items.
    /// </summary>
    public class ItemAlreadyExistsException : ItemException
    {
        /// <summary>
        /// Uses a fixed message when the type is not known.
        /// </summary>
        public ItemAlreadyExistsException()
            : base("The specified item already exists.")
        {
        }

        /// <summary>
        /// Names only the item type.
        /// </summary>
        public ItemAlreadyExistsException(string itemType)
            : base(string.Format("The specified {0} already exists.", itemType))
        {
        }

        /// <summary>
        /// The description is usually the item's name.
        /// </summary>
        public ItemAlreadyExistsException(string itemType, string itemDescription)
            : base(string.Format("The specified {0} '{1}' already exists.", itemType, itemDescription))
        {
        }
    }
}
