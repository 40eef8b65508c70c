namespace Nordalix.Database.Administration.Core
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// One attribute value of an item, with its metadata, a dirty flag and change notification.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class Attribute : INotifyPropertyChanged
    {
        #region Fields

        [DataMember]
        internal object _value;

        [DataMember]
        private bool _isDirty;

        #endregion Fields

        #region Constructors

        protected Attribute(AttributeMetadata metadata)
        {
            this.Metadata = metadata;
        }

        #endregion Constructors

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// The full item that owns this attribute; null on simple items.
        /// </summary>
        public Full.AttributedItem AttributedItem { get; internal set; }

        public virtual bool IsDirty
        {
            get { return this._isDirty; }
            internal set { this._isDirty = value; }
        }

        [DataMember]
        public AttributeMetadata Metadata { get; internal set; }

        public string Name
        {
            get { return this.Metadata != null ? this.Metadata.Name : null; }
        }

        public virtual object Value
        {
            get { return this._value; }
            set
            {
                if (!object.Equals(this._value, value))
                {
                    this._value = value;
                    this.IsDirty = true;
                    this.NotifyPropertyChanged("Value");
                }
            }
        }

        #endregion Properties

        #region Methods

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Stores a value as it is, without the checks of the Value setter, and sets the dirty flag.
        /// </summary>
        internal void SetValue(object value, bool isDirty)
        {
            this._value = value;
            this.IsDirty = isDirty;
        }

        /// <summary>
        /// The value as stored in the XML attribute; null is an empty string.
        /// </summary>
        public override string ToString()
        {
            return this._value == null ? string.Empty : this._value.ToString();
        }

        #endregion Methods
    }
}
