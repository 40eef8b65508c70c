/*
 * Reads one field's value out of an XML record element and turns the attribute string into a typed
 * .NET value. The constructor decides, once per field, which attribute to read and which data type
 * to report. For option and user fields it also loads lookup tables through the interop layer, and
 * FetchValue reuses them for every record. Link and user fields are reported as text, so DataType
 * can differ from the field's own data type. The bNotNull overload lets callers get 0, 0.0 or an
 * empty string instead of null for some empty values.
 */
#region Using directives

using WeltaNex.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

#endregion

namespace WeltaNex.Data
{
    /// <summary>
	/// DataFetcherField.
	/// </summary>
    internal class DataFetcherField
    {
        #region Members

        /// <summary>
        /// Data type reported to callers and used by FetchValue to pick its parsing branch; it
        /// starts as the field's own data type and is changed to text for link and user fields.
        /// </summary>
        private LDE.DataTypeEnum m_nDataType;
        private string m_sFieldName;
        private LDE.FieldTypeEnum m_nFieldType;
        /// <summary>
        /// Option value to option text; built only for option fields and null otherwise.
        /// </summary>
        private Dictionary<int, string> m_pOptions;
        /// <summary>
        /// User ID to display name; built only for user fields and null otherwise.
        /// </summary>
        private Dictionary<int, string> m_pUsers;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pInterop">Reference to LIME Pro interop.</param>
        /// <param name="pField">Reference to field.</param>
        /// <param name="sFieldName">Name of field.</param>
        public DataFetcherField(ComReferences pInterop, LDE.Field pField, string sFieldName)
        {
            m_sFieldName = "";
            LDE.Options pOptions = null;
            LDE.Option pOption = null;
            LDE.Users pUsers = null;
            LDE.User pUser = null;

            // The attribute read from each record is the mapped field name; link fields append
            // ".descriptive" below, so FetchValue reads that attribute instead.
            m_sFieldName = FieldDataNames.Map(sFieldName);
            m_nFieldType = pField.Type;
            m_nDataType = pField.DataType;

            // Only long and boolean fields get special handling; every other data type keeps its
            // mapped name and its own type.
            switch (pField.DataType)
            {
                case LDE.DataTypeEnum.lkDataTypeLong:
                case LDE.DataTypeEnum.lkDataTypeBoolean:
                    switch (m_nFieldType)
                    {
                        case LDE.FieldTypeEnum.lkFieldTypeLink:
                            // Link fields are read from their descriptive attribute and reported
                            // as text, so FetchValue returns that string unchanged.
                            m_sFieldName += ".descriptive";
                            m_nDataType = LDE.DataTypeEnum.lkDataTypeText;
                            break;

                        case LDE.FieldTypeEnum.lkFieldTypeOption:
                            m_pOptions = new Dictionary<int, string>();
                            // The options collection is indexed from 1 to Count. Each option value
                            // becomes a key, and a repeated value makes Dictionary.Add throw
                            // ArgumentException, which fails the constructor.
                            pOptions = pInterop.AddRef(pField[LDE.FieldOptionsEnum.lkFieldOptionsAll]);
                            for (int i = 1; i <= pOptions.Count; i++)
                            {
                                pOption = pInterop.AddRef(pOptions.Item(i));
                                m_pOptions.Add((int)pOption.Value, pOption.Text);
                            }
                            break;

                        case LDE.FieldTypeEnum.lkFieldTypeUser:
                            m_pUsers = new Dictionary<int, string>();
                            pUsers = LimeInterop.Users;
                            // Reported as text so that FetchValue takes its text branch, where the
                            // stored ID is turned into a name through m_pUsers.
                            m_nDataType = LDE.DataTypeEnum.lkDataTypeText;

                            for (int i = 1; i <= pUsers.Count; i++)
                            {
                                pUser = pInterop.AddRef(pUsers.Item(i));

                                // The display name falls back from Name to UserName to the ID as a
                                // string, so every user gets a non-empty entry.
                                if (pUser.Name.Length > 0)
                                {
                                    m_pUsers.Add(pUser.ID, pUser.Name);
                                }
                                else
                                {
                                    if (pUser.UserName.Length > 0)
                                    {
                                        m_pUsers.Add(pUser.ID, pUser.UserName);
                                    }
                                    else
                                    {
                                        m_pUsers.Add(pUser.ID, pUser.ID.ToString());
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
        }

        #endregion

        #region Properties

	    /// <summary>
	    /// Returns data type of field.
	    /// </summary>
	    public LDE.DataTypeEnum DataType
	    {
	        get
	        {
	            return m_nDataType;
	        }
	    }

	    #endregion

        #region Methods

        /// <summary>
        /// Extracts the field value from the record.
        /// </summary>
        /// <param name="pRecord">Record as xml.</param>
        /// <returns>Value of field.</returns>
        public object FetchValue(XmlElement pRecord)
        {
            // Same as the two-argument overload with bNotNull false, so empty or unparsable values
            // come back as null.
            return FetchValue(pRecord, false);
        }

        /// <summary>
        /// Extracts the field value from the record.
        /// </summary>
        /// <param name="pRecord">Record as xml.</param>
        /// <param name="bNotNull">Return "NotNull" values when appropriate.</param>
        /// <returns>Value of field.</returns>
        public object FetchValue(XmlElement pRecord, bool bNotNull)
        {
            object pValue = null;
            // XmlElement.GetAttribute returns an empty string when the attribute is missing, so a
            // missing attribute and an empty one are treated alike.
            string sValue = pRecord.GetAttribute(m_sFieldName);

            switch (m_nDataType)
            {
                // Dates are parsed with the invariant culture; empty or unparsable text gives
                // null, and bNotNull has no effect for dates.
                case LDE.DataTypeEnum.lkDataTypeDateTime:
                    if (sValue != string.Empty)
                    {
                        try
                        {
                            pValue = Convert.ToDateTime(sValue, CultureInfo.InvariantCulture);
                        }

                        catch
                        {
                            pValue = null;
                        }
                    }
                    break;

                case LDE.DataTypeEnum.lkDataTypeDouble:
                case LDE.DataTypeEnum.lkDataTypeCurrency:
                    if (sValue != string.Empty)
                    {
                        try
                        {
                            pValue = Convert.ToDouble(sValue, CultureInfo.InvariantCulture);
                        }

                        catch
                        {
                            pValue = null;
                        }
                    }
                    // With bNotNull, both empty and unparsable numbers become 0.0; for example
                    // "abc" gives 0.0 instead of null.
                    if (null == pValue)
                    {
                        // Empty value? Insert zero (0).
                        if (true == bNotNull)
                        {
                            pValue = (double)0.0;
                        }
                    }
                    break;

                case LDE.DataTypeEnum.lkDataTypeLong:
                case LDE.DataTypeEnum.lkDataTypeBoolean:
                    if (sValue != string.Empty)
                    {
                        try
                        {
                            // Text that is not an integer, such as "true", throws here and leaves
                            // the value null.
                            pValue = Convert.ToInt32(sValue, CultureInfo.InvariantCulture);
                        }

                        catch
                        {
                            pValue = null;
                        }
                    }
                    // For option fields the integer is replaced by the option text. A value with
                    // no entry in m_pOptions throws KeyNotFoundException out of this method, and
                    // bNotNull is not applied, so an empty option stays null.
                    if (m_nFieldType == LDE.FieldTypeEnum.lkFieldTypeOption)
                    {
                        // Extract the descriptive value of option.
                        if (null != pValue)
                        {
                            pValue = m_pOptions[(int)pValue];
                        }
                    }
                    else
                    {
                        // Empty value? Insert zero (0).
                        if (null == pValue)
                        {
                            if (true == bNotNull)
                            {
                                pValue = 0;
                            }
                        }
                    }
                    break;

                case LDE.DataTypeEnum.lkDataTypeText:
                    // User fields hold the user ID as text. Empty text, a non-integer or an ID
                    // missing from m_pUsers all land in the catch, giving "" with bNotNull and
                    // null otherwise; "12" with user 12 in the table returns that user's display
                    // name.
                    if (m_nFieldType == LDE.FieldTypeEnum.lkFieldTypeUser)
                    {
                        try
                        {
                            pValue = Convert.ToInt32(sValue, CultureInfo.InvariantCulture);
                            pValue = m_pUsers[(int)pValue];
                        }
                        catch
                        {
                            pValue = true == bNotNull ? "" : null;
                        }
                    }
                    else
                    {
                        // Plain text and link fields return the attribute string as it is,
                        // including an empty string.
                        pValue = sValue;
                    }
                    break;

                default:
                    // Any other data type is returned as the raw attribute string without
                    // conversion.
                    pValue = sValue;
                    break;
            }
            return pValue;
        }

        #endregion
    }
}
