/*
 * Edits a chart shadow's color, size and visibility through an owner. Each setter writes the
 * owner's Shadow and then calls Modified, which lets owners covering several series copy the first
 * series' values to the rest.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraCharts;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
	[TypeConverter(typeof(EditableConverter))]
	internal class EditableShadow : EditableObjectBase
	{
		IEditableShadowOwner m_pOwner;

		public EditableShadow(Shadow pShadow) : base("EditableString") 
		{
			m_pOwner = new ShadowOwner(pShadow);
		}

		public EditableShadow(IEditableShadowOwner pOwner) : base("EditableString")
		{
			m_pOwner = pOwner;
		}

		public Color Color
		{
			get
			{
				return m_pOwner.Shadow.Color;
			}
			set
			{
				// The value is written first because Modified copies from this Shadow, so calling
				// Modified earlier would spread the old value.
				m_pOwner.Shadow.Color = value;
				m_pOwner.Modified();
			}
		}

		public int ShadowSize
		{
			get
			{
				return m_pOwner.Shadow.Size;
			}
			set
			{
				m_pOwner.Shadow.Size = value;
				m_pOwner.Modified();
			}
		}

		[TypeConverter(typeof(TrueFalseConverter))]
		public string Visible
		{
			get
			{
				return TrueFalse(m_pOwner.Shadow.Visible);
			}
			set
			{
				m_pOwner.Shadow.Visible = TrueFalse(value);
				m_pOwner.Modified();
			}
		}

		public override string ToString()
		{
			return "";
		}
	}
}
