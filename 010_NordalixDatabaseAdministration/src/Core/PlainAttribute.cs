namespace Nordalix.Database.Administration.Core
{
    using System.Runtime.Serialization;

    /// <summary>
    /// An attribute holding a plain value: text, a number, a flag or a date.
    /// </summary>
    [DataContract(IsReference = true)]
    public class PlainAttribute : Attribute
    {
        internal PlainAttribute(AttributeMetadata metadata, object value)
            : base(metadata)
        {
            this._value = value;
        }

        public override string ToString()
        {
            // Booleans are stored as 1 or 0.
            if (this._value is bool)
            {
                return (bool)this._value ? "1" : "0";
            }

            return base.ToString();
        }
    }
}
