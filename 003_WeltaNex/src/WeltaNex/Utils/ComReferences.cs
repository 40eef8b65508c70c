using System;

using LDE;
using Lime;

namespace WeltaNex.Utils
{
	/// <summary>
	/// COM-referenser
	/// Referenscacheklass nedöver LimeInterop.CreateObject 
	/// och AddRef(with overloads) med inparameter för cachevariabelrefen av standardcachetypen ComReferences.
	/// Klassen skapar en unik cacheidentifierare.
	/// </summary>
	internal class ComReferences
	{
		#region Private variables

		/// <summary>
		/// Set to a new GUID per instance, so each ComReferences has its own cache in
		/// ComReferenceContainer.
		/// </summary>
		private string m_sKey = "";

		#endregion // Private variables

		#region Public properties/methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ComReferences()
		{
			// The key cannot be guessed from outside and is never shared between instances.
			m_sKey = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Class AddRef(LDE.Class pObject)
		{
			// The Class and Database overloads go to the shared singleton store, not to this
			// instance's key, so Release and Terminate here never free them.
			return (LDE.Class)ComReferenceContainer.AddRef(pObject);
		}
		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Database AddRef(LDE.Database pObject)
		{
			// The singleton store ignores an object that is already in it, so repeated calls add
			// no second entry.
			return (LDE.Database)ComReferenceContainer.AddRef(pObject);
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.Explorer AddRef(Lime.Explorer pValue)
		{
			// A volatile entry, freed by Release(false) or Release(true) on this instance.
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.Explorer AddRefNV(Lime.Explorer pValue)
		{
			// A non-volatile entry, freed only by Release(true), Terminate or LimeInterop.Release.
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.ExplorerItem AddRef(Lime.ExplorerItem pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.ExplorerItem AddRefNV(Lime.ExplorerItem pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.ExplorerItems AddRef(Lime.ExplorerItems pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public Lime.ExplorerItems AddRefNV(Lime.ExplorerItems pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Field AddRef(LDE.Field pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Field AddRefNV(LDE.Field pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Fields AddRef(LDE.Fields pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Fields AddRefNV(LDE.Fields pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Filter AddRef(LDE.Filter pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Filter AddRefNV(LDE.Filter pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Filters AddRef(LDE.Filters pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Filters AddRefNV(LDE.Filters pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public object AddRef(object pValue)
		{
			// A non-COM pValue is returned without being tracked.
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public object AddRefNV(object pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Option AddRef(LDE.Option pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Option AddRefNV(LDE.Option pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Options AddRef(LDE.Options pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Options AddRefNV(LDE.Options pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Pool AddRef(LDE.Pool pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Pool AddRefNV(LDE.Pool pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Record AddRef(LDE.Record pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Record AddRefNV(LDE.Record pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Records AddRef(LDE.Records pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Records AddRefNV(LDE.Records pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.ReportContext AddRef(LDE.ReportContext pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.ReportContext AddRefNV(LDE.ReportContext pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Settings AddRef(LDE.Settings pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.Settings AddRefNV(LDE.Settings pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.User AddRef(LDE.User pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.User AddRefNV(LDE.User pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.View AddRef(LDE.View pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.View AddRefNV(LDE.View pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i in referenscacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.ViewItem AddRef(LDE.ViewItem pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, false);
			return pValue;
		}

		/// <summary>
		/// Behåll pValue i ref.cacheobjektet med CID (skilt för LIME-cache)
		/// </summary>
		public LDE.ViewItem AddRefNV(LDE.ViewItem pValue)
		{
			ComReferenceContainer.AddRef(m_sKey, pValue, true);
			return pValue;
		}

		/// <summary>
		/// Skapar ett referenscacheobjekt som rengörs vid next Release
		/// </summary>
		public object CreateObject(string sProgId)
		{
			// Skapa
			object pValue = LimeInterop.Application.CreateObject(sProgId);

			// Cacha
			ComReferenceContainer.AddRef(m_sKey, pValue, false);

			// Svar
			return pValue;
		}

		/// <summary>
		/// Skapar ett referenscacheobjekt som ej rengörs vid Release
		/// </summary>
		public object CreateObjectNV(string sProgId)
		{
			// Skapa
			object pValue = LimeInterop.Application.CreateObject(sProgId);

			// Cacha
			ComReferenceContainer.AddRef(m_sKey, pValue, true);

			// Svar
			return pValue;
		}

		/// <summary>
		/// Rengör refs
		/// </summary>
		public void Release(bool bNonVolatiles)
		{
			// Does nothing if nothing was ever added under this key.
			ComReferenceContainer.Release(m_sKey, bNonVolatiles);
		}

		/// <summary>
		/// Rengör refs
		/// </summary>
		public void Release(object pObject)
		{
			// Takes the object out of tracking without releasing it.
			ComReferenceContainer.Release(m_sKey, pObject);
		}

		/// <summary>
		/// Rengör refs
		/// </summary>
		public void Terminate()
		{
			// Releases everything under the key and drops the key, so later AddRef calls start a
			// new cache.
			ComReferenceContainer.Remove(m_sKey);
		}

		#endregion // Public methods
	}
}
