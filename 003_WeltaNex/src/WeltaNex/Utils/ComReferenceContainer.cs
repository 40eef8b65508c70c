using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WeltaNex.Utils
{
	/// <summary>
	/// ComReferenceContainer
	/// Statisk container för globalt scope inom assembly
	/// </summary>
	static class ComReferenceContainer
	{
		#region Private variables

		/// <summary>
		/// Created lazily on the first keyed AddRef; a null here means nothing was ever added.
		/// </summary>
		private static Dictionary<string, ComReferenceCache> m_pCaches = null;
		private static ArrayList m_pSingletons = null;

		#endregion // Private variables

		#region Public methods

		/// <summary>
		/// Lägger till COM-objekt i cache med nyckel
		/// </summary>
		public static void AddRef(string sKey, object pObject, bool bNonVolatile)
		{
			// Valid object?
			if (null != pObject)
			{
				// initialize cache
				if (null == m_pCaches)
				{
					// This is a plain Dictionary with no locking, so calls are assumed to come
					// from one thread.
					m_pCaches = new Dictionary<string, ComReferenceCache>();
				}

				// Find cache based on key
				if (false == m_pCaches.ContainsKey(sKey))
				{
					// Öka
					m_pCaches.Add(sKey, new ComReferenceCache());
				}

				// Cachear
				m_pCaches[sKey].AddRef(pObject, bNonVolatile);
			}
		}

		/// <summary>
		/// Lägg till i singeltonlagret
		/// </summary>
		public static object AddRef(object pObject)
		{
			// Valid object?
			if (null != pObject && Marshal.IsComObject(pObject))
			{
				// initialize cache
				if (null == m_pSingletons)
				{
					// Unlike the keyed caches, duplicates are rejected here, so each singleton is
					// released exactly once.
					m_pSingletons = new ArrayList();
				}

				// Cache
				if (false == m_pSingletons.Contains(pObject))
				{
					// Contains compares references, so the same RCW is stored only once.
					m_pSingletons.Add(pObject);
				}
			}

			// Svar
			return pObject;
		}

		/// <summary>
		/// Rengör refs i All cache
		/// </summary>
		public static void Release(string sKey, bool bNonVolatiles)
		{
			// An unknown key or an uninitialized container is a no-op.
			if (null != m_pCaches)
			{
				if (m_pCaches.ContainsKey(sKey))
				{
					m_pCaches[sKey].Release(bNonVolatiles);
				}
			}
		}

		/// <summary>
		/// Rengör refs i cache
		/// </summary>
		public static void Release(string sKey, object pObject)
		{
			// Valid?
			if (null != m_pCaches)
			{

				if (m_pCaches.ContainsKey(sKey))
				{
					m_pCaches[sKey].Release(pObject);
				}
			}
		}

		/// <summary>
		/// Rengör refs i cache
		/// </summary>
		public static void Remove(string sKey)
		{
			if (null != m_pCaches)
			{
				if (m_pCaches.ContainsKey(sKey))
				{
					// Rengör
					m_pCaches[sKey].Release(true);

					// Ta bort
					m_pCaches.Remove(sKey);
				}
			}
		}

		/// <summary>
		/// Rengör och avbryt
		/// Inte säkert efter release har anropats innan, använd då Terminate...
		/// </summary>
		public static void Remove()
		{
			// Releases both volatile and NV entries of every key, then forgets all keys.
			if (null != m_pCaches)
			{
				// Any objects?
				if (m_pCaches.Count > 0)
				{
					// Rengör i all cache
					foreach (string sKey in m_pCaches.Keys)
					{
						// The keys are only read during this loop; removal happens afterwards
						// through Clear, so the enumeration is not invalidated.
						m_pCaches[sKey].Release(true);
					}

					// Töm
					m_pCaches.Clear();
				}
			}
		}

		/// <summary>
		/// Rengör all och non-volatile cache
		/// </summary>
		public static void Terminate()
		{
			// Rensa allt
			Remove();

			// Singletons kvar?
			if (null != m_pSingletons)
			{
				// Any objects?
				if (m_pSingletons.Count > 0)
				{
					// Rensa
					foreach (Object pObject in m_pSingletons)
					{
						// Singletons are released only here, so they outlive both Remove and
						// LimeInterop.Release.
						Marshal.ReleaseComObject(pObject);
					}

					// Töm
					m_pSingletons.Clear();
				}
			}
		}

		#endregion
	}
}
