/*
 * Defines SaveReportEventArgs, which carries a Report to event handlers, and InteropLimeForm, a
 * LimeForm base for dialogs that keep COM objects in a ComReferences collection exposed as
 * Interop. On disposal the collection is terminated before the components and the base form are
 * disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;

using Nordalix.Translation;

using Lime;

using WeltaNex.Debug;
using WeltaNex.Utils;
using WeltaNex.Reports;

using WeltaNex.Dialogs.Common;

namespace WeltaNex.Dialogs
{
	class SaveReportEventArgs : EventArgs
	{
		private Report m_pReport;

		public SaveReportEventArgs(Report pReport)
		{
			m_pReport = pReport;
		}

		public Report Report
		{
			get { return m_pReport; }
		}
	}
}

namespace WeltaNex.Dialogs
{
	internal class InteropLimeForm : LimeForm
	{
		private System.ComponentModel.IContainer components;

		protected ComReferences m_pInterop = new ComReferences();

		protected InteropLimeForm()
		{
			InitializeComponent();
		}

		protected ComReferences Interop
		{
			get { return m_pInterop; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_pInterop != null)
				{
					m_pInterop.Terminate();
				}

				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "InteropLimeForm";
		}
	}
}
