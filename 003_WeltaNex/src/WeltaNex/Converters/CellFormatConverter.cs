/*
 * Narrows the format drop-down of a pivot data field to what its summary yields, using the lists
 * of the base class. A date field keeps its date formats only under Min or Max and otherwise gets
 * the int list, while any other field gets the int list under Count and its own type's list under
 * every other summary.
 */
using System;
using System.Collections.Specialized;
using WeltaNex.EditableControls;
using DevExpress.Data.PivotGrid;
using System.Collections.Generic;

namespace WeltaNex.Converters
{
    class CellFormatConverter : FormatConverter
    {
        
        public static string[] GetOptions(Type pType, PivotSummaryType nSummary)
        {
            if (typeof(DateTime) == pType)
            {
                switch (nSummary)
                {
                    case PivotSummaryType.Min:
                    case PivotSummaryType.Max:
                        return GetOptions(pType);
                    default:
                        return GetOptions(typeof(int));
                }
            }
            else
            {
                if(nSummary == PivotSummaryType.Count)
                    return GetOptions(typeof(int));

                return GetOptions(pType);
            }
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            StringCollection aStrings = new StringCollection();
            EditableField aEditableField = null;

            if(null != context)
                aEditableField = context.Instance as EditableField;
            
            if(null != aEditableField)
                aStrings.AddRange(GetOptions(Type.GetType(aEditableField.DataType), aEditableField.RawSummaryType));
            else
                aStrings.AddRange(GetOptions());

            return new System.ComponentModel.TypeConverter.StandardValuesCollection((System.Collections.ICollection)aStrings);
        }
    }
}
