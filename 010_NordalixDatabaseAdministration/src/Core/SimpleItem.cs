namespace Nordalix.Database.Administration.Core
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Base of the serializable items handed to a remote client.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class SimpleItem
    {
        #region Properties

        [DataMember]
        public int Id { get; internal set; }

        /// <summary>
        /// The owner name of the item kind, as used by the attribute metadata ("table", "field"...).
        /// </summary>
        public abstract string Owner { get; }

        [DataMember]
        public ItemState State { get; internal set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Two items are equal when they are of the same type and have the same Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as SimpleItem;

            return item != null && item.GetType() == this.GetType() && item.Id == this.Id;
        }

        public override int GetHashCode()
        {
            return this.GetType().GetHashCode() ^ this.Id.GetHashCode();
        }

        #endregion Methods
    }
}
