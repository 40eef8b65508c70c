using System;
using System.Windows.Forms;

namespace WeltaNex
{
	/// <summary>
	/// An invisible form shown once on the host's UI thread (at startup or the first report), so
	/// Windows Forms is set up on that thread before the first real dialog; it closes itself as
	/// soon as it is shown.
	/// </summary>
	internal class FakeForm : Form
	{
		public FakeForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Opacity = 0;
			Width = 1;
			Height = 1;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Close();
		}
	}
}
