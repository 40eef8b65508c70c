/*
 * Adapts a single Shadow to the owner interface; Modified does nothing because no other shadow
 * needs syncing.
 */
#region Using Directives
using DevExpress.XtraCharts;
#endregion

namespace WeltaNex.EditableControls
{
	internal class ShadowOwner : IEditableShadowOwner
	{
		private Shadow m_pShadow;

		public ShadowOwner(Shadow pShadow)
		{
			m_pShadow = pShadow;
		}

		public Shadow Shadow
		{
			get
			{
				return m_pShadow;
			}
		}

		public void Modified()
		{
		}
	}
}
