namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when an item does not
    /// exist when trying to delete an item from the list of items.
    /// </summary>
    public class ItemDoesNotExistException : ItemException
    {
        /// <summary>
        /// Uses a fixed message when the type is not known.
        /// </summary>
        public ItemDoesNotExistException()
            : base("The specified item does not exist.")
        {
        }

        /// <summary>
        /// TableDoesNotExistException calls this with "table".
        /// </summary>
        public ItemDoesNotExistException(string itemType)
            : base(string.Format("The specified {0} does not exist.", itemType))
        {
        }

        /// <summary>
        /// This overload identifies the item by id.
        /// </summary>
        public ItemDoesNotExistException(string itemType, int itemId)
            : base(string.Format("The specified {0} with id '{1}' does not exist.", itemType, itemId))
        {
        }
        
        /// <summary>
        /// This overload identifies the item by a description; TableDoesNotExistException passes
        /// the table name here.
        /// </summary>
        public ItemDoesNotExistException(string itemType, string itemDescription)
            : base(string.Format("The specified {0} '{1}' does not exist.", itemType, itemDescription))
        {
        }
    }
}
