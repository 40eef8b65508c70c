/*
 * Report element contract: exposes its data source, mode, previewer and Report, declares
 * BeforeRequery and AfterRequery events, and offers RefreshPreview, Requery and Save.
 */
using System;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Reports;
using WeltaNex.Utils;

namespace WeltaNex.Interfaces
{
	internal interface IBrick
	{
		event EventHandler AfterRequery;
		event EventHandler BeforeRequery;

		IBrickDataSource DataSource { get; }
		ReportModeEnum Mode { get; }
		PreviewerBase Previewer { get; }
		Report Report { get; }

		void RefreshPreview();
		void Requery(DataRefreshModeEnum nMode);
		void Save();
	}
}
