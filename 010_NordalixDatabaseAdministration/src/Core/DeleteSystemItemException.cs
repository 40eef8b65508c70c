namespace Nordalix.Database.Administration.Core
{
    using Meta;

    /// <summary>
    /// Represents the exception that is thrown when a delete operation on an
    /// item has failed.
    /// </summary>
    public class DeleteSystemItemException : ItemException
    {
        /// <summary>
        /// System items cannot be deleted; this overload identifies the item by id.
        /// </summary>
        public DeleteSystemItemException(string itemType, int itemId)
            : base(string.Format("The system {0} with id '{1}' cannot be deleted.", itemType, itemId))
        {
        }

        /// <summary>
        /// This overload identifies the item by a text description.
        /// </summary>
        public DeleteSystemItemException(string itemType, string itemDescription)
            : base(string.Format("The system {0} '{1}' cannot be deleted.", itemType, itemDescription))
        {
        }
    }
}
