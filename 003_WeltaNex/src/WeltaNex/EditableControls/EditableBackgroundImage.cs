/*
 * Wraps a DevExpress BackgroundImage so its image and stretch setting can be edited. Stretch is
 * shown as a string through TrueFalseConverter.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableBackgroundImage : EditableObjectBase
    {
        private BackgroundImage m_pBackgroundImage;

        public EditableBackgroundImage(BackgroundImage pBackgroundImage)
            : base("EditableString")
        {
            m_pBackgroundImage = pBackgroundImage;
        }

        public Image Image
        {
            get { return m_pBackgroundImage.Image; }
            set { m_pBackgroundImage.Image = value; }
        }

        [TypeConverter(typeof(TrueFalseConverter))]
        public string Stretch
        {
            // Converts between the stored bool and the true/false string the converter offers.
            get { return TrueFalse(m_pBackgroundImage.Stretch); }
            set { m_pBackgroundImage.Stretch = TrueFalse(value); }
        }

        public override string ToString()
        {
            // Gives empty display text for this object.
            return "";
        }
    }
}
