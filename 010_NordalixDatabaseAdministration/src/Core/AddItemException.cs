/*
 * Builds add-failure messages for items from an item type and, optionally, an integer id or a text
 * description. Every constructor also keeps the exception that caused the failure as the inner
 * exception.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when an add operation on an
    /// item has failed.
    /// </summary>
    public class AddItemException : ItemException
    {
        public AddItemException(string itemType, Exception innerException)
            : base(
                string.Format("Failed to add {0}.", itemType),
                innerException
            )
        {
        }

        /// <summary>
        /// For example, itemType "field" with itemId 7 gives the message Failed to add field with
        /// id '7'. The inner exception's text is not appended, because the ItemException base
        /// passes the message through unchanged.
        /// </summary>
        public AddItemException(string itemType, int itemId, Exception innerException)
            : base(
                string.Format("Failed to add {0} with id '{1}'.", itemType, itemId),
                innerException
            )
        {
        }
        
        public AddItemException(string itemType, string itemDescription, Exception innerException)
            : base(
                string.Format("Failed to add {0} '{1}'.", itemType, itemDescription),
                innerException
            )
        {
        }
    }
}
