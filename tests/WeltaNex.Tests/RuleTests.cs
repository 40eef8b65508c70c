/*
 * These tests cover custom date format codes, sort order of pivot field values, the text shown for
 * a format condition, and the table a pivot grid is filled from. Every class except
 * DateFormatterTests takes a Host through xUnit's class fixture, so one host is shared by all
 * tests of that class. Each of those tests first calls Factory.Create in its constructor, then
 * builds reports bound to the host application's "company" or "deal" class.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraPivotGrid;
using WeltaNex.Data;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	public class DateFormatterTests
	{
		[Fact]
		public void QuarterWeekdayAndEscapedTextAreFormatted()
		{
			var formatter = new DateFormatter();
			var date = new DateTime(2024, 8, 15); // a Thursday in the third quarter

			// August is in the third quarter, so q gives 3, and the escaped hyphen is kept as
			// literal text.
			Assert.Equal("2024-3", string.Format(formatter, "{0:yyyy\\-q}", date));
			// The escaped Q is literal and qq pads the quarter to two digits ("03"); D gives 4 for
			// Thursday, matching DayOfWeek.Thursday.
			Assert.Equal("Q03 4", string.Format(formatter, "{0:\\Qqq\\ D}", date));
			// d and M are not padded, so 15 August gives "15.8".
			Assert.Equal("15.8", string.Format(formatter, "{0:d\\.M}", date));
		}

		[Fact]
		public void NonDateValueIsRefused()
		{
			// Calling Format directly with an int instead of a date is expected to throw
			// AddinException.
			Assert.Throws<AddinException>(() => new DateFormatter().Format("q", 42, null));
		}
	}

	/// <summary>Sorting of pivot field values: CustomComparer hands option and formatted date fields to their comparers.</summary>
	public class CustomComparerTests : IClassFixture<Host>
	{
		readonly Host m_pHost;

		public CustomComparerTests(Host host)
		{
			m_pHost = host;
			// xUnit builds a new test class instance for each test, so this runs before every test
			// while the Host itself stays shared.
			m_pHost.Factory.Create();
		}

		/// <summary>
		/// Each call builds a new Report set to the named class, and the field's FieldName is
		/// always "idfield1".
		/// </summary>
		ReportField Field(string sClass, string sBinding, string sDataType, string sValueFormat)
		{
			var report = new Report();
			report.SetClass(m_pHost.Application.Classes.Item(sClass));
			return new ReportField(report) { FieldName = "idfield1", DataBinding = sBinding, DataType = sDataType, ValueFormat = sValueFormat };
		}

		static CustomCompareArgs Compare(CustomComparer comparer, DataTable table)
		{
			// Compares row 0 with row 1, so a negative Result means row 0 sorts first.
			var args = new CustomCompareArgs { ListSourceRowIndex1 = 0, ListSourceRowIndex2 = 1 };
			comparer.Compare(args, table);
			return args;
		}

		static DataTable Dates(ReportField field, DateTime first, DateTime second)
		{
			var table = new DataTable();
			// The date column is named by RawValueFieldName, so the comparer is given actual
			// DateTime values, not formatted text.
			table.Columns.Add(field.RawValueFieldName, typeof(DateTime));
			table.Rows.Add(first);
			table.Rows.Add(second);
			return table;
		}

		[Fact]
		public void MonthFormatSortsByMonthBeforeYear()
		{
			var field = Field("company", "[registered]", "System.DateTime", "MMMM");
			var comparer = new CustomComparer(field);

			// With the MMMM format, March 2020 vs May 2019 compares month 3 with month 5, giving
			// -1 even though 2020 is the later year.
			var args = Compare(comparer, Dates(field, new DateTime(2020, 3, 1), new DateTime(2019, 5, 1)));

			Assert.IsType<DateComparer>(comparer.Comparer);
			Assert.True(args.Handled);
			Assert.Equal(-1, args.Result);
		}

		[Fact]
		public void YearOnlyFormatIsLeftToTheGrid()
		{
			var field = Field("company", "[registered]", "System.DateTime", "yyyy");

			var args = Compare(new CustomComparer(field), Dates(field, new DateTime(2020, 3, 1), new DateTime(2019, 5, 1)));

			// Handled stays false, so the grid's own ordering applies to a year-only format.
			Assert.False(args.Handled);
		}

		[Fact]
		public void OptionsSortInTheFieldsOptionOrder()
		{
			var field = Field("company", "[category]", "System.String", "");
			var comparer = new CustomComparer(field);
			var table = new DataTable();
			// An option field is read from the FieldName column, not a raw value column.
			table.Columns.Add(field.FieldName, typeof(string));
			table.Rows.Add("Prospect");
			table.Rows.Add("Partner");

			var args = Compare(comparer, table);

			Assert.IsType<OptionComparer>(comparer.Comparer);
			Assert.True(args.Handled);
			Assert.Equal(-1, args.Result); // Prospect is option 2, Partner option 3, though P-a sorts before P-r
		}

		[Fact]
		public void TextFieldHasNoComparer()
		{
			// Free text such as "[city]" gets no comparer, so Comparer is null.
			Assert.Null(new CustomComparer(Field("company", "[city]", "System.String", "")).Comparer);
		}
	}

	/// <summary>The text a format condition shows in the format conditions dialog.</summary>
	public class FormatConditionTests : IClassFixture<Host>
	{
		readonly Host m_pHost;

		public FormatConditionTests(Host host)
		{
			m_pHost = host;
			m_pHost.Factory.Create();
		}

		[Fact]
		public void RangeReadsItsBoundsAndShowsAMissingOneAsEmpty()
		{
			var report = new Report();
			report.SetClass(m_pHost.Application.Classes.Item("deal"));
			var field = new EditableField(report, new Context(report));
			field.ReportField.DataType = "System.Double";
			// Value2 is never set, so the second bound is shown with the empty value text.
			var condition = new PivotGridStyleFormatCondition { Condition = FormatConditionEnum.Between, Value1 = "1000.5" };

			var text = new FormatCondition(field, condition).ToString();

			Assert.Equal(AddinLocalizer.GetString("Between", "FormatCondition") + " 1000.5, " + AddinLocalizer.LoadString("FormatCondition.EmptyValue"), text);
		}
	}

	/// <summary>The table the pivot grid computes from: a column per report field, typed by its data type and format.</summary>
	public class PivotGridDataSourceTests : IClassFixture<Host>
	{
		readonly Host m_pHost;

		public PivotGridDataSourceTests(Host host)
		{
			m_pHost = host;
			m_pHost.Factory.Create();
		}

		[Fact]
		public void FormattedDateKeepsItsDateBesideTheTextAndOptionsGiveTheirText()
		{
			var report = new Report();
			report.SetClass(m_pHost.Application.Classes.Item("deal"));
			var grid = new PivotGridControl();
			// Grid fields and report fields share Name and FieldName, which lets each grid field
			// be paired with its report field.
			foreach (var (name, binding, type, format) in new[] { ("closed", "[closed]", "System.DateTime", "yyyy\\-q"), ("stage", "[stage]", "System.String", ""), ("value", "[value]", "System.Double", "") })
			{
				report.Pivot.Fields.Add(new ReportField(report) { Name = name, FieldName = "column_" + name, Caption = name, DataBinding = binding, DataType = type, ValueFormat = format });
				grid.Fields.Add(new PivotGridField { Name = name, FieldName = "column_" + name, Caption = name, Area = PivotArea.RowArea });
			}
			m_pHost.Application.ActiveExplorer = m_pHost.Application.Explorers.Item("deal");
			var source = new PivotGridDataSource(new Context(report), grid, ReportModeEnum.Edit);

			source.Requery(DataRefreshModeEnum.Force);

			var table = source.DataTable;
			// A formatted date gives two columns: the "_rawvalue" column keeps the DateTime, and
			// the plain column holds the formatted text.
			Assert.Equal(typeof(DateTime), table.Columns["column_closed_rawvalue"].DataType);
			Assert.Equal(typeof(string), table.Columns["column_closed"].DataType);
			Assert.Equal(typeof(double), table.Columns["column_value"].DataType);
			var d4 = table.Select("column_value = 4000").Single();
			Assert.Equal(new DateTime(2025, 4, 1), d4["column_closed_rawvalue"]);
			// 1 April 2025 falls in the second quarter, so the format "yyyy\\-q" gives "2025-2".
			Assert.Equal("2025-2", d4["column_closed"]);
			Assert.Equal("Won", d4["column_stage"]);
		}

		[Fact]
		public void DefaultValueIsReadBackUnderADecimalCommaCulture()
		{
			var culture = CultureInfo.CurrentCulture;
			// Swedish uses a decimal comma, so 0.5 only reads back correctly if writing and
			// parsing agree on the separator.
			CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
			try
			{
				var field = new ReportField(new Report()) { DataType = "System.Double" };
				field.SetDefaultValue(0.5);
				Assert.Equal(0.5, field.GetDefaultValue());
			}
			finally
			{
				// Restoring the culture in finally keeps later tests on this thread from running
				// under sv-SE.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
