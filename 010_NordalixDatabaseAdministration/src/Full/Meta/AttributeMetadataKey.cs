using System;
using Nordalix.Database.Administration.Core.Meta;

namespace Nordalix.Database.Administration.Full.Meta
{
    /// <summary>
    /// Identifies an attribute setting by name, optionally joined with a field or file type id into
    /// one string Id.
    /// </summary>
    public class AttributeMetadataKey
    {
        /// <summary>
        /// Konstruerar ny AttributeMetadataKey med angivet namn
        /// </summary>
        /// <param name="name">Namn som metadatanyckeln ska innehålla</param>
        public AttributeMetadataKey(string name)
        {
            this.Name = name;
            // With no type, the key equals the plain name, so "Phone" and "Phone" with an empty
            // type id would compare equal.
            this.Id = this.Name;
        }

        /// <summary>
        /// Konstruerar ny AttributeMetadataKey med angivet namn och typ av attribut
        /// </summary>
        /// <param name="name">Namn som metadatanyckeln ska innehålla</param>
        /// <param name="type">Datatyp för attributet</param>
        public AttributeMetadataKey(string name, FieldType type)
        {
            this.Name = name;
            this.FieldType = type.Id.ToString();
            // The type id is appended without a separator, so name "Phone" with id 12 gives
            // "Phone12", the same as name "Phone1" with id 2.
            this.Id = string.Format("{0}{1}", this.Name, this.FieldType);
        }

        /// <summary>
        /// Konstruerar ny AttributeMetadataKey med angivet namn och filtyp
        /// </summary>
        /// <param name="name">Namn som metadatanyckeln ska innehålla</param>
        /// <param name="type">Filtyp som metadatanyckeln ska innehålla</param>
        public AttributeMetadataKey(string name, FileType type)
        {
            this.Name = name;
            this.FileType = type.Id.ToString();
            this.Id = string.Format("{0}{1}", this.Name, this.FileType);
        }

        /// <summary>
        /// Hämtar fälttypen för detta objekt
        /// </summary>
        public string FieldType { get; private set; }

        /// <summary>
        /// Hämtar eller sätter filtypen för detta objekt
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// Hämtar eller sätter identifieraren för detta objekt
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Hämtar eller sätter namnet på detta objekt
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Returnerar om detta objekt är lika med det inskickade objektet.
        /// </summary>
        /// <returns>Om detta objekt är lika med det inskickade objektet</returns>
        /// <param name="obj">Objektet att jämföra med</param>
       	public override bool Equals(object obj)
       	{
       		if (obj == null || !(obj is AttributeMetadataKey))
       		{
       			return false;
       		}
       		var otherMetadataKey =  obj as AttributeMetadataKey;
       		// Comparison is case-insensitive on Id only; Name, FieldType and FileType are ignored.
       		return String.Compare(otherMetadataKey.Id , this.Id, true) == 0;
       	}
        
       	/// <summary>
       	/// Ger hashkoden för objektet
       	/// </summary>
       	/// <returns>En hashkod som representerar objektet</returns>
       	public override int GetHashCode()
       	{
       		// Must stay case-insensitive on Id, in line with Equals, or equal keys would land in
       		// different hash buckets.
       		return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Id);
       	}

        /// <summary>
        /// Returnerar strängrepresentation av denna klass
        /// </summary>
        /// <returns>Nyckelsträng</returns>
        public override string ToString()
        {
            return this.Id;
        }
    }
}
