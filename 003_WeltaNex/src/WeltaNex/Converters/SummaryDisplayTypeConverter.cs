/*
 * Lists and converts the localized summary display options that a pivot field can use in a
 * property grid. GetStandardValues reads the edited object from the grid context. When that object
 * is an EditableField, the option list depends on the field's RawDataType; otherwise the list for
 * double is used. GetString and GetValue map PivotSummaryDisplayType members to and from the same
 * AddinLocalizer texts under the "SummaryDisplay" category.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Data.PivotGrid;
using WeltaNex.Utils;
using WeltaNex.EditableControls;
using System;

namespace WeltaNex.Converters
{
	internal class SummaryDisplayTypeConverter : TypeConverter
	{
		public static string[] GetOptions()
		{
			// With no field type given, the numeric list is assumed, which yields all five
			// options.
			return GetOptions(typeof(double));
		}

		public static string[] GetOptions(Type pType)
		{
			SortedList<string, int> oOptions = new SortedList<string, int>();
			string[] pOptions = null;
			// Only double and int get options; any other type, or a null type, gets an empty
			// array, so a non-numeric field shows an empty drop-down.
			if(typeof(double) == pType || typeof(int) == pType)
			{
				oOptions.Add(AddinLocalizer.GetString(PivotSummaryDisplayType.AbsoluteVariation.ToString(), "SummaryDisplay"), 0);
				oOptions.Add(AddinLocalizer.GetString(PivotSummaryDisplayType.Default.ToString(), "SummaryDisplay"), 0);
				oOptions.Add(AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfColumn.ToString(), "SummaryDisplay"), 0);
				oOptions.Add(AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfRow.ToString(), "SummaryDisplay"), 0);
				oOptions.Add(AddinLocalizer.GetString(PivotSummaryDisplayType.PercentVariation.ToString(), "SummaryDisplay"), 0);
				
				pOptions = new string[oOptions.Count];
				
				for (int n = 0; n < oOptions.Count; n++)
					pOptions[n] = oOptions.Keys[n];
			}
			else
			{
				pOptions = new string[0];
			}
			return pOptions;
		}

		/// <summary>
		/// This method converts the options to display strings
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static string GetString(PivotSummaryDisplayType nValue)
		{
			switch (nValue)
			{
				case PivotSummaryDisplayType.AbsoluteVariation:
					return AddinLocalizer.GetString(PivotSummaryDisplayType.AbsoluteVariation.ToString(), "SummaryDisplay");
				case PivotSummaryDisplayType.PercentOfColumn:
					return AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfColumn.ToString(), "SummaryDisplay");
				case PivotSummaryDisplayType.PercentOfRow:
					return AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfRow.ToString(), "SummaryDisplay");
				case PivotSummaryDisplayType.PercentVariation:
					return AddinLocalizer.GetString(PivotSummaryDisplayType.PercentVariation.ToString(), "SummaryDisplay");
				default:
					// Default and any member not listed in the cases share the Default text.
					return AddinLocalizer.GetString(PivotSummaryDisplayType.Default.ToString(), "SummaryDisplay");
			}
		}

		/// <summary>
		/// This method converts a display string to the option.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static PivotSummaryDisplayType GetValue(string sText)
		{
			// sText must not be null, because Length is read first; an empty string skips every
			// comparison and returns Default.
			if (sText.Length > 0)
			{
				if (AddinLocalizer.GetString(PivotSummaryDisplayType.AbsoluteVariation.ToString(), "SummaryDisplay") == sText)
					return PivotSummaryDisplayType.AbsoluteVariation;
				else if (AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfColumn.ToString(), "SummaryDisplay") == sText)
					return PivotSummaryDisplayType.PercentOfColumn;
				else if (AddinLocalizer.GetString(PivotSummaryDisplayType.PercentOfRow.ToString(), "SummaryDisplay") == sText)
					return PivotSummaryDisplayType.PercentOfRow;
				else if (AddinLocalizer.GetString(PivotSummaryDisplayType.PercentVariation.ToString(), "SummaryDisplay") == sText)
					return PivotSummaryDisplayType.PercentVariation;
			}
			// Text that matches none of the four translations, the Default text itself included,
			// ends here as Default.
			return PivotSummaryDisplayType.Default;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			System.Collections.Specialized.StringCollection oValues = new System.Collections.Specialized.StringCollection();
			EditableField pField = null;
			if (context != null)
			{
				pField = context.Instance as EditableField;
			}
			if (pField != null)
			{
				// Type.GetType resolves the stored type name, so "System.Int32" gives typeof(int)
				// and five options, while a name it cannot resolve yields null and an empty list.
				oValues.AddRange(GetOptions(Type.GetType(pField.RawDataType)));
			}
			else
			{
				oValues.AddRange(GetOptions());
			}
			return new StandardValuesCollection(oValues);
		}
	}
}
