/*
 * Builds messages about items whose state blocks an action. The message is either fixed text or a
 * comparison of the actual ItemState with the expected one, optionally with the item id.
 */
namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when an item is in the wrong
    /// state to perform the specified action.
    /// </summary>
    public class ItemStateException : ItemException
    {
        public ItemStateException()
            : base("The specified item does not exist.")
        {
        }

        public ItemStateException(string itemType)
            : base(string.Format("The specified {0} does not exist.", itemType))
        {
        }

        public ItemStateException(string itemType, string itemDescription)
            : base(string.Format("The specified {0} '{1}' does not exist.", itemType, itemDescription))
        {
        }

        /// <summary>
        /// Both states are turned into text with ToString. A null itemType leaves an empty gap in
        /// the text, because string.Format renders null as empty.
        /// </summary>
        public ItemStateException(string itemType, ItemState itemState, ItemState expectedItemsState)
            : base(string.Format("The state of the {0} item is '{1}' but '{2}' is expected.", itemType, itemState.ToString(), expectedItemsState.ToString()))
        {
        }

        /// <summary>
        /// With itemType "table" and itemId 3, the message begins: The state of the table item with
        /// id '3' is ... The two states follow in the order given.
        /// </summary>
        public ItemStateException(string itemType, int itemId, ItemState itemState, ItemState expectedItemState)
            : base(string.Format("The state of the {0} item with id '{1}' is '{2}' but '{3}' is expected.", itemType, itemId, itemState.ToString(), expectedItemState.ToString()))
        {
        }
    }
}
