using System;

namespace WeltaNex.Utils
{
	/// <summary>
	/// Klass för att hantera M-persistensen för applikationen.
	/// </summary>
	internal class SettingsBase
	{
		#region Private variables

		private string m_sPath = "";

		#endregion // Private variables

		#region Public methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="sPath">Sökväg till inställningar i infosys (Registry)</param>
		protected SettingsBase(string sPath)
		{
			// Every Read and Write passes this path to the host's GetSetting and SaveSetting.
			m_sPath = sPath;
		}

		/// <summary>
		/// Läsa inställningar från Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="sDefault">Defaultvärde</param>
		public string Read(string sKey, string sDefault)
		{
			// Throws if the host returns null for the setting.
			return LimeInterop.Application.GetSetting(m_sPath, sKey, sDefault).ToString();
		}

		/// <summary>
		/// Läsa inställningar från Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="nDefault">Defaultvärde</param>
		public int Read(string sKey, int nDefault)
		{
			// The cast is an unboxing cast, so the host value must be a boxed int or it throws.
			return (int)LimeInterop.Application.GetSetting(m_sPath, sKey, nDefault);
		}

		/// <summary>
		/// Läsa inställningar från Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="bDefault">Defaultvärde</param>
		public bool Read(string sKey, bool bDefault)
		{
			// The default is passed as 1 or 0, and any nonzero stored value reads as true.
			return Read(sKey, Convert.ToInt32(bDefault)) != 0;
		}

		/// <summary>
		/// Läsa inställningar från Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="pDefault">Defaultvärde</param>
		public object Read(string sKey, object pDefault)
		{
			return LimeInterop.Application.GetSetting(m_sPath, sKey, pDefault);
		}

		/// <summary>
		/// Spara inställningar till Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="sValue">Värde</param>
		public void Write(string sKey, string sValue)
		{
			// Tomt värde? -> Radera rad
			if (string.IsNullOrEmpty(sValue))
			{
				// Null is passed on to the host as an empty string.
				LimeInterop.Application.SaveSetting(m_sPath, sKey, string.Empty);
			}
			// Ok!
			else
			{
				LimeInterop.Application.SaveSetting(m_sPath, sKey, sValue);
			}
		}

		/// <summary>
		/// Spara inställningar till Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="nValue">Värde</param>
		public void Write(string sKey, int nValue)
		{
			LimeInterop.Application.SaveSetting(m_sPath, sKey, nValue);
		}

		/// <summary>
		/// Spara inställningar till Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="bValue">Värde</param>
		public void Write(string sKey, bool bValue)
		{
			// Stored as 1 or 0, matching the bool Read above.
			LimeInterop.Application.SaveSetting(m_sPath, sKey, Convert.ToInt32(bValue));
		}

		/// <summary>
		/// Spara inställningar till Registry
		/// </summary>
		/// <param name="sKey">Nyckel till inställningsvariabel</param>
		/// <param name="pValue">Värde</param>
		public void Write(string sKey, object pValue)
		{
			// Säkrare Save
			if (null != pValue)
			{
				// A null value writes nothing, so the previous setting is left as it was.
				LimeInterop.Application.SaveSetting(m_sPath, sKey, pValue);
			}
		}

		#endregion // Public methods
	}
}
