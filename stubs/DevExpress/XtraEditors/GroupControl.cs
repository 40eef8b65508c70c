// Stand-in for the DevExpress.XtraEditors types that 003 WeltaNex uses (own code, written from its callers).
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>A captioned frame around other controls.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        private readonly UserLookAndFeel m_pLookAndFeel = new UserLookAndFeel();

        public UserLookAndFeel LookAndFeel
        {
            get { return m_pLookAndFeel; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
