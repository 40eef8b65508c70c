/*
 * Gives editable wrappers a shared base over LocalizedObject. Each constructor passes its parent
 * and section straight through. Four protected helpers turn text into flag values and back, so
 * subclasses can show a flag as a string property.
 */
using System;
using DevExpress.Utils;

using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
    /// <summary>
    /// Base class for editable wrappers; converts Boolean values to and from text.
    /// </summary>
    class EditableObjectBase : LocalizedObject
    {
        #region Constructors
        
        public EditableObjectBase() : base()
        {
        }

        public EditableObjectBase(string sSection) : base(sSection)
        {
        }

        protected EditableObjectBase(LocalizedObject pParent) : base(pParent)
        {
        }

        protected EditableObjectBase(LocalizedObject pParent, string sSection)
            : base(pParent, sSection)
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Uses the three-state DefaultBoolean form; the TrueFalse pair below handles plain
        /// two-state bool.
        /// </summary>
        protected DefaultBoolean DefaultTrueFalse(string sText)
        {
            return DefaultBooleanConverter.GetValue(sText);
        }

        protected string DefaultTrueFalse(DefaultBoolean nValue)
        {
            return DefaultBooleanConverter.GetText(nValue);
        }

        protected bool TrueFalse(string sText)
        {
            return TrueFalseConverter.GetValue(sText);
        }

        protected string TrueFalse(Boolean bValue)
        {
            return TrueFalseConverter.GetText(bValue);
        }
        #endregion
    }
}
