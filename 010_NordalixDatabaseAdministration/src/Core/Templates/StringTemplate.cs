namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A string (option): its key and its text per language code, as attributes.
    /// </summary>
    [DataContract(IsReference = true)]
    public class StringTemplate : Template
    {
        internal StringTemplate(XElement element)
            : base(element)
        {
        }
    }
}
