using System;
using System.Collections.Specialized;

namespace WeltaNex.Utils
{
	/// <summary>
	/// Klass som håller värden i state-prop-variabeln.
	/// </summary>
	internal class PropertiesBase 
	{
		#region Protected variables

		/// <summary>
		/// Buffertar värden i Diktonärdata för alla inställningsparametrar
		/// </summary>
		protected StringDictionary m_pProperties;

		#endregion // Protected variables

		#region Public methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="pProperties">Invärde med värden (tabular data) som kan deserialiseras med.</param>
		public PropertiesBase(StringDictionary pProperties)
		{
			// Valid?
			if (null != pProperties)
			{
				// Copy buffer
				m_pProperties = pProperties;
			}
			else
			{
				// Allokera buffer
				m_pProperties = new StringDictionary();
			}
		}

		/// <summary>
		/// Hämtar state i property
		/// </summary>
		public StringDictionary Properties
		{
			// Returns the same dictionary the caller passed in, so changes are shared with it.
			get
			{
				return m_pProperties;
			}
		}


		/// <summary>
		/// Hämta värde i StringDictionary med sName. Returnerar default string.Empty.
		/// </summary>
		protected string GetProperty(string sName, string sDefault)
		{
			// Contains value?
			if (m_pProperties.ContainsKey(sName))
			{
				// Return current value
				return m_pProperties[sName];
			}

			// Return default if present...
			if (sDefault != string.Empty)
			{
				// An empty default and a missing key both give string.Empty.
				return sDefault;
			}

			// Return string.Empty
			return string.Empty;
		}

		/// <summary>
		/// Hämta värde i StringDictionary med sName. Returnerar default 0.
		/// </summary>
		protected int GetProperty(string sName, int nDefault)
		{
			// A missing key gives nDefault, e.g. 5 becomes "5" and then 5. A stored non-numeric
			// text throws FormatException.
			return Convert.ToInt32(GetProperty(sName, nDefault.ToString()));
		}

		/// <summary>
		/// Sätter property med string.
		/// </summary>
		protected virtual bool SetProperty(string sName, string sValue)
		{

			// Structural dirty?
			bool bChanged = false;

			// Prehandling...
			if (null == sValue)
			{
				// null and "" both mean removing the entry.
				sValue = string.Empty;
			}

			// Initiated?
			if ((m_pProperties.ContainsKey(sName)))
			{
				// Value present?
				if (sValue != string.Empty && sValue.Length > 0)
				{
					// Test for changed value
					if (m_pProperties[sName] != sValue)
					{
						// Update
						m_pProperties[sName] = sValue;

						// State changed
						bChanged = true;
					}
				}
				else
				{
					// Empty and exists -> Remove
					m_pProperties.Remove(sName);
					// Removing counts as a change, so the caller sees true.
					bChanged = true;
				}
			}
			else if (sValue != string.Empty)
			{
				// Add
				m_pProperties.Add(sName, sValue);

				// State changed
				bChanged = true;
			}

			// Svar
			return bChanged;
		}

		/// <summary>
		/// Sätter property med string.
		/// </summary>
		protected virtual bool SetProperty(string sName, int nValue)
		{
			// Zero is stored as "0", not removed, because only an empty string removes the entry.
			return SetProperty(sName, nValue.ToString());
		}

		#endregion // Public methods

	}
}
