using System.Linq;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Collection of document templates.
    /// </summary>
    public class DocumentTemplateCollection : FileCollection<DocumentTemplate>
    {
        internal DocumentTemplateCollection(Database database)
            : base(database)
        {
        }

        protected override int FileTypeId
        {
            get { return 113; }
        }

        /// <summary>
        /// Adds a new document template.
        /// </summary>
        /// <returns>The document template that was added to the collection.</returns>
        public DocumentTemplate Add()
        {
            // The template is created and added to Items without any name check, so several
            // templates can share a name. Lookup then returns the first of them.
            var template = new DocumentTemplate(this.Database, this);
            this.Items.Add(template);

            _log.Info("Added document template.");

            return template;
        }

        /// <summary>
        /// Used when loading from existing XML elements, unlike Add, which creates a fresh
        /// template.
        /// </summary>
        protected override DocumentTemplate CreateItem(XElement element)
        {
            return new DocumentTemplate(this.Database, this, element);
        }

        /// <summary>
        /// Looks up a document templates based on its name.
        /// </summary>
        /// <param name="key">The name of the document templates.</param>
        /// <returns>The document templates that matches the key or null if no match was found.</returns>
        public override DocumentTemplate Lookup(string key)
        {
            // FirstOrDefault tolerates duplicate names and returns the earliest match. The
            // comparison is case-insensitive, unlike FieldCollection.Lookup, which throws on
            // duplicates.
            return this.Items.FirstOrDefault(
                f => string.Compare(f.GetAttribute("name"), key, true) == 0);
        }
    }
}
