using System;

namespace WeltaNex.Utils
{
	/// <summary>
	/// Base exception som används för informativa undantag. Dessa måste fångas och informeras till användaren i det yttre V-lagret enligt M+V-lagerstrukturen.
	/// </summary>
	internal class InfoException : Exception
	{
		#region Protected variables

		/// <summary>
		/// Empty unless a derived constructor sets it, and MessageEnUs then falls back to Message.
		/// </summary>
		protected string m_sMessageEnUs = "";

		#endregion // Protected variables

		#region Public methods/properties

		/// <summary>
		/// Konstruktor
		/// </summary>
		public InfoException() : base("")
		{
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public InfoException(string sMessage) : base(sMessage)
		{
		}

		/// <summary>
		/// Hämtar ett meddelande på svenska (aktuell kultur) eller engelska (en-US)
		/// </summary>
		public string MessageEnUs
		{
			get
			{
				// An empty string counts as unset, the same as the default.
				if (m_sMessageEnUs.Length > 0)
				{
					return m_sMessageEnUs;
				}

				return Message;
			}
		}

		#endregion
	}

	/// <summary>
	///  Resursanrop baserad informativ exception som används för informativa undantag. Dessa måste fångas och informeras till användaren i det yttre V-lagret enligt M+V-lagerstrukturen.
	/// </summary>
	internal class ResInfoException : InfoException
	{
		#region Public methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId) : base(AddinLocalizer.LoadString(sResId))
		{
			// The same resource lookup is used for both Message and MessageEnUs.
			m_sMessageEnUs = AddinLocalizer.LoadString(sResId);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId, string p1) : base(AddinLocalizer.LoadString(sResId, p1))
		{
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId, string p1, string p2) : base(AddinLocalizer.LoadString(sResId, p1, p2))
		{
			// The one-parameter overload above leaves m_sMessageEnUs empty, so MessageEnUs returns
			// Message there.
			m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId, string p1, string p2, string p3) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3))
		{
			m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId, string p1, string p2, string p3, string p4) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3, p4))
		{
			m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3, p4);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ResInfoException(string sResId, string p1, string p2, string p3, string p4, string p5) : base(AddinLocalizer.LoadString(sResId, p1, p2, p3, p4, p5))
		{
			m_sMessageEnUs = AddinLocalizer.LoadString(sResId, p1, p2, p3, p4, p5);
		}

		#endregion // Public methods
	}

}
