using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// En modulattributvillkorsklass som används för att lägga till ett villkor på en modulattribut
    /// </summary>
    [DataContract(IsReference = true)]
    public class AttributeCondition
    {
        /// <summary>
        /// Konstruerar ett nytt AttributeCondition objekt med angivet villkorsnamn och värde
        /// </summary>
        /// <param name="name">Namn på villkor</param>
        /// <param name="value">Villkorets värde</param>
        public AttributeCondition(string name, string value)
        {
            // Whitespace-only names are rejected as well as null and empty; Value may be null or
            // empty.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentRequiredException("name");
            }

            this.Name = name;
            // Both properties have internal setters, so outside this assembly a condition cannot
            // change after construction.
            this.Value = value;
        }

        /// <summary>
        /// Sätter eller hämtar villkorets namn
        /// </summary>
        [DataMember]
        public string Name { get; internal set; }

        /// <summary>
        /// Sätter eller hämtar villkorets värde.
        /// </summary>
        [DataMember]
        public string Value { get; internal set; }
    }
}
