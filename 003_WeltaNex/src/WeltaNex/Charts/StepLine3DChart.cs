/*
 * Three-dimensional step-line chart on the XYDiagram3DChart base: the BrickChart goes to the base,
 * InitializeComponent builds the container, and ViewType returns ViewType.StepLine3D.
 */
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraCharts;

using WeltaNex.Controls;

namespace WeltaNex.Charts
{
	/// <summary>
	/// Chart of the view type StepLine3D.
	/// </summary>
	class StepLine3DChart : XYDiagram3DChart
	{
		private IContainer components = null;

		#region Constructors, disposers etc.
		
		public StepLine3DChart(BrickChart pChartBrick) : base(pChartBrick)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}
		
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	
		#region Properties
	
		/// <summary>
		/// Constant for the class: the getter returns the same DevExpress view type on every read.
		/// </summary>
		public override ViewType ViewType
		{
			get
			{
				return ViewType.StepLine3D;
			}
		}

		#endregion
	}
}
