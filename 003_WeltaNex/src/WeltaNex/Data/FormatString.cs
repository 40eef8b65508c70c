#region Using directives

using System;

#endregion

namespace WeltaNex.Data
{
    /// <summary>
    /// String for parsed date format.
    /// </summary>
    internal class FormatString
    {
        #region Members

        /// <summary>
        /// True means m_sString is a date pattern, and false means literal text.
        /// </summary>
        private bool	m_bIsFormat;
        private string	m_sString = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sString">String.</param>
        /// <param name="bIsFormat">Is string a format or regular text.</param>
        public FormatString(string sString, bool bIsFormat)
        {
            m_sString = sString;
            m_bIsFormat = bIsFormat;
        }

        #endregion
    	
        #region Properties

        /// <summary>
        /// Check if string is format.
        /// </summary>
        public bool IsFormat
        {
            get
            {
                return m_bIsFormat;
            }
        }

        /// <summary>
        /// Get string.
        /// </summary>
        public string String
        {
            get
            {
                return m_sString;
            }
        }

        #endregion
    }
}
