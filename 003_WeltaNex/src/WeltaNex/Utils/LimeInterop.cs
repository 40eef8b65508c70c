using System;

using System.Windows.Forms;

using Lime;
using LDE;

namespace WeltaNex.Utils
{
	/// <summary>
	/// LimeInterop
	/// Klass för utökning av interop mot Lime i formen C#-omslag mot Limetypebibliotek.
	/// Tillgängliga (fast ej alla) egenskaper och metoder i kod m h a statiska metoder;
	/// 
	/// Statiska egenskaper tillgängliga via kod:
	/// <code>
	///		LimaInterop.ActiveUser, ActiveUser som roll (aktiv användare).
	/// 	LimaInterop.Application, Application som egenskapnamn. 
	///		LimeInterop.AuditingEnabled, Instrumentering via loggposter aktiverad.
	/// 	LimaInterop.Cache, Referenscache som egenskapnamn. 
	/// 	LimaInterop.Classes, Classes som roll. 
	/// 	LimaInterop.Database, Database som egenskapnamn. 
	/// 	LimaInterop.Explorers, Explorelist som egenskapnamn. 
	/// 	LimaInterop.Initialized, Initierat ref anropbart. 
	/// 	LimaInterop.InfologSupported, Infolog tillgänglig.
	/// 	LimaInterop.MousePointer, Muspekare INPUT och OUTPUT. 
	/// 	LimaInterop.Users, User som roll. 
	/// </code>
	/// 
	/// Tillgängliga (fast ej alla) statiska metoder via kod:
	/// <code>
	///     LimaInterop.AddLog, Lägg till logg. 
	///     LimaInterop.AddInfoLog, Lägg till informationslogg. 
	///     LimaInterop.AddAuditLog, Lägg till instrumenteringslogg. 
	///     LimaInterop.AddErrorLog, Lägg till error logg. 
	///     LimaInterop.CreateObject, Skapa referens objekt. 
	///     LimaInterop.CreateObjectNV, Skapa referens objekt (icke-rengöringsvariabler). 
	///     LimaInterop.Initialize, Instansiera (krävs). 
	///     LimaInterop.Release, Rengör obundna rengöringsvariabler. 
	///     LimaInterop.SetDefaultCursor, Skriv ut standardmarkör. 
	///     LimaInterop.SetWaitCursor, Skriv ut väntemarkör. 
	///     LimaInterop.Terminate, Avsluta och släpp allt. 
	/// </code>
	/// </summary>
	internal static class LimeInterop
	{
		#region Public properties

		/// <summary>
		/// Hämtar aktiv användare
		/// </summary>
		public static LDE.User ActiveUser
		{
			get
			{
				// Volatile
				if (null == m_pActiveUser)
				{
					// Fetched from the host once and cached, so this requires Initialize to have
					// been called before the first read.
					m_pActiveUser = m_pApplication.ActiveUser;
					// Held in the singleton store and released only by Terminate.
					ComReferenceContainer.AddRef(m_pActiveUser);
				}
				return m_pActiveUser;
			}
		}

		/// <summary>
		/// Hämtar applikation
		/// </summary>
		public static Lime.Application Application
		{
			get
			{
				return m_pApplication;
			}
		}

		/// <summary>
		/// Kontrollerar om instrumentering är uppsatt i inställningarna i infosys
		/// </summary>
		public static bool AuditingEnabled
		{
			get
			{
				// InfologSupported runs first because it is what fetches m_pLog.
				return InfologSupported && m_pLog != null && m_pLog.AuditingEnabled;
			}
		}

		/// <summary>
		/// Hämtar objektreferens cache
		/// </summary>
		public static ComReferences Cache
		{
			get
			{
				return m_pCache;
			}
		}

		/// <summary>
		/// Hämtar rollen Classes
		/// </summary>
		public static LDE.Classes Classes
		{
			get
			{
				// Volatile
				if (null == m_pClasses)
				{
					m_pClasses = m_pApplication.Classes;
					ComReferenceContainer.AddRef(m_pClasses);
				}
				return m_pClasses;
			}
		}

		/// <summary>
		/// Hämtar rollen Database
		/// </summary>
		public static LDE.Database Database
		{
			get
			{
				// Volatile
				if (null == m_pDatabase)
				{
					m_pDatabase = m_pApplication.Database;
					ComReferenceContainer.AddRef(m_pDatabase);
				}
				return m_pDatabase;
			}
		}

		/// <summary>
		/// Hämtar rollen Explorers
		/// </summary>
		public static Lime.Explorers Explorers
		{
			get
			{
				// Volatile
				if (null == m_pExplorers)
				{
					m_pExplorers = m_pApplication.Explorers;
					ComReferenceContainer.AddRef(m_pExplorers);
				}
				return m_pExplorers;
			}
		}

		/// <summary>
		/// Kontrollerar om instansiering (objekt) skett
		/// </summary>
		public static bool Initialized
		{
			get
			{
				return null != m_pApplication;
			}
		}

		/// <summary>
		/// Kontrollerar om infolog stöds
		/// </summary>
		public static bool InfologSupported
		{
			get
			{
				// Bufferstatus
				if (-1 == m_nInfologSupported)
				{
					try
					{
						// Referenskoll
						if (null != m_pApplication && null == m_pLog)
						{

							// Begär referensobjekt
							if (null != m_pApplication)
							{
								m_pLog = m_pApplication.Log;
								if (null != m_pLog)
								{
									ComReferenceContainer.AddRef(m_pLog);
									// bool converts to 1 or 0, so Supported = true is stored as 1.
									m_nInfologSupported = Convert.ToInt32(m_pLog.Supported);
								}
							}
						}
					}
					catch
					{
						// Informationslogen används ej (ev behörighet)
						m_nInfologSupported = 0;
					}

				}

				// Svar
				return m_nInfologSupported > 0;
			}
		}

		/// <summary>
		/// Hämtar muspekare
		/// </summary>
		public static MousePointerEnum MousePointer
		{
			get
			{
				// Svar
				return (MousePointerEnum)m_pApplication.MousePointer;
			}
			// Any value other than HourGlass is written to the host as Normal.
			set
			{
				// Väntemarkör
				if (MousePointerEnum.HourGlass == value)
				{
					m_pApplication.MousePointer = (int)MousePointerEnum.HourGlass;
				}
				else
				{
					// Markör
					m_pApplication.MousePointer = (int)MousePointerEnum.Default;
				}
			}
		}

		/// <summary>
		/// Hämtar rollen Users
		/// </summary>
		public static LDE.Users Users
		{
			get
			{
				// Volatile
				if (null == m_pUsers)
				{
					m_pUsers = m_pApplication.Users;
					ComReferenceContainer.AddRef(m_pUsers);
				}
				return m_pUsers;
			}
		}

		#endregion // Public properties

		#region Public methods

		/// <summary>
		/// Lägger till en instrumentationslogg i Informationslogg
		/// </summary>
		public static void AddAuditLog(bool bSuccess, string sLocation, string sMessage)
		{
			// Enabled?

			if (AuditingEnabled && null != m_pLog)
			{
				// An empty string is always passed in the number slot of audit entries.
				m_pLog.AddAudit(bSuccess, "Jalvedor 2.0", sLocation, string.Empty, sMessage);
			}
		}

		/// <summary>
		/// Lägger till en instrumentationslogg i Informationslogg
		/// </summary>
		public static void AddAuditLog(bool bSuccess, string sMessage)
		{
			AddAuditLog(bSuccess, string.Empty, sMessage);
		}

		/// <summary>
		/// Lägger till error i Informationslogg	
		/// </summary>
		public static void AddErrorLog(string sLocation, string sMessage)
		{
			// Enabled?

			// Lägg till
			if (InfologSupported && null != m_pLog)
			{
				// Errors are logged whenever the infolog is supported, whether or not auditing is
				// enabled.
				m_pLog.Add(LogTypeEnum.lkLogTypeError, "Jalvedor 2.0", sLocation, string.Empty, sMessage);
			}
		}

		/// <summary>
		/// Lägger till en upplysande Information i Informationslogg	
		/// </summary>
		public static void AddInfoLog(string sLocation, string sMessage)
		{
			// Enabled?
			if (InfologSupported && null != m_pLog)
			{
				m_pLog.Add(LogTypeEnum.lkLogTypeInformation, "Jalvedor 2.0", sLocation, string.Empty, sMessage);
			}
		}

		/// <summary>
		/// Lägger till i Informationslogg
		/// </summary>
		public static void AddLog(LogTypeEnum nType, string sLocation, string sMessage)
		{
			AddLog(nType, sLocation, string.Empty, sMessage);
		}

		/// <summary>
		/// Lägger till i Informationslogg
		/// </summary>
		public static void AddLog(LogTypeEnum nType, string sLocation, string sNumber, string sMessage)
		{
			// Enabled?
			if (InfologSupported && null != m_pLog)
			{
				m_pLog.Add(nType, "Jalvedor 2.0", sLocation, sNumber, sMessage);
			}
		}

		/// <summary>
		/// Skapar ett referenscacheobjekt som rengörs vid next Release
		/// </summary>
		public static object CreateObject(string sProgId)
		{
			// Throws if Initialize has not created m_pCache yet.
			return m_pCache.CreateObject(sProgId);
		}

		/// <summary>
		/// Skapar ett referenscacheobjekt som ej rengörs vid Release
		/// </summary>
		public static object CreateObjectNV(string sProgId)
		{
			return m_pCache.CreateObjectNV(sProgId);
		}

		/// <summary>
		/// Instansierar ett Limeequipmentref	
		/// </summary>
		public static void Initialize(Lime.Application pApplication)
		{
			// Sätt ref/cache
			m_pApplication = pApplication;
			// The application is stored before the cache is built; ComReferences.CreateObject
			// reads LimeInterop.Application.
			ComReferenceContainer.AddRef(m_pApplication);
			// A new cache with a new key is created on every call.
			m_pCache = new ComReferences();
		}

		/// <summary>
		/// Frigör icke-NV-referenser i cache
		/// </summary>
		public static void Release()
		{
			// Releases the keyed caches of every ComReferences, NV entries included, while the
			// singletons are kept.
			ComReferenceContainer.Remove();
		}

		/// <summary>
		/// Sätter standardmarkör
		/// </summary>
		public static void SetDefaultCursor()
		{
			// Initierat?
			if (null != m_pApplication)
			{
				// Default markör
				m_pApplication.MousePointer = (int)MousePointerEnum.Default;
			}
		}

		/// <summary>
		/// Sätter väntemarkör
		/// </summary>
		public static void SetWaitCursor()
		{
			// Initierat?
			if (null != m_pApplication)
			{
				// Vänte markör
				m_pApplication.MousePointer = (int)MousePointerEnum.HourGlass;
			}
		}

		/// <summary>
		/// Rengör och släpp refs
		/// </summary>
		public static void Terminate()
		{
			// Droppa alla refs
			ComReferenceContainer.Terminate();

			// Släpp singletons
			m_pUsers = null;
			m_pActiveUser = null;
			m_pLog = null;
			m_nInfologSupported = -1;
			m_pExplorers = null;
			m_pClasses = null;
			m_pDatabase = null;
			m_pApplication = null;
		}

		#endregion // Public methods

		#region Private methods/variables

		static private LDE.User m_pActiveUser = null;
		static private Lime.Application m_pApplication = null;
		static private ComReferences m_pCache = null;
		static private LDE.Classes m_pClasses = null;
		static private LDE.Database m_pDatabase = null;
		static private Lime.Explorers m_pExplorers = null;
		/// <summary>
		/// Holds three states: -1 not checked, 0 not supported, 1 supported.
		/// </summary>
		static private int m_nInfologSupported = -1;
		static private LDE.Log m_pLog = null;
		static private LDE.Users m_pUsers = null;

		#endregion // Private methods/variables


	}
}
