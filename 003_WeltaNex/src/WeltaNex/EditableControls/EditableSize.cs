/*
 * Edits a width and height pair held by an owner, rejecting negative values with InfoException
 * before the owner is touched.
 */
using System.ComponentModel;
using System.Drawing;
using WeltaNex.Utils;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
	[TypeConverter(typeof(EditableConverter))]
	internal class EditableSize : EditableObjectBase
	{
		public IEditableSizeOwner m_pOwner;

		public EditableSize(IEditableSizeOwner pOwner) : base("EditableString")
		{
			m_pOwner = pOwner;
		}

		public int Height
		{
			get
			{
				return m_pOwner.Size.Height;
			}
			set
			{
				// Zero is accepted; only negative values throw.
				if(value < 0)
				{
					throw new InfoException();
				}
				m_pOwner.Size = new Size(Width, value);
			}
		}

		public int Width
		{
			get
			{
				return m_pOwner.Size.Width;
			}
			set
			{
				if(value < 0)
				{
					throw new InfoException();
				}
				m_pOwner.Size = new Size(value, Height);
			}
		}

		public override string ToString()
		{
			// Each side is formatted with "n", so under en-US a size of 1200 by 50 reads
			// "1,200.00: 50.00".
			return string.Format("{0:n}: {1:n}", m_pOwner.Size.Width, m_pOwner.Size.Height);
		}
	}
}
