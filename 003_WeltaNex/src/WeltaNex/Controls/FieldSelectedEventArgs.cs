/*
 * Carries a chosen field's path in two forms: field names in FullPath and local names in
 * FullPathLocalized.
 */
namespace WeltaNex.Controls
{
    internal class FieldSelectedEventArgs : System.EventArgs
    {
        private string m_sFullPath = "";
        private string m_sFullPathLocalized = "";

        public FieldSelectedEventArgs(string sFullPath, string sFullPathLocalized)
        {
            // Empty input stays empty, and null is passed through unchanged.
            m_sFullPath = sFullPath != string.Empty ? sFullPath : "";
            m_sFullPathLocalized = sFullPathLocalized != string.Empty ? sFullPathLocalized : "";
        }

        public string FullPath
        {
            get { return m_sFullPath; }
        }

        public string FullPathLocalized
        {
            get { return m_sFullPathLocalized; }
        }
    }
}
