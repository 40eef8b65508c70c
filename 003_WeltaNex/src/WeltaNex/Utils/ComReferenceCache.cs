using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace WeltaNex.Utils
{
	/// <summary>
	/// COM-referenscache
	/// Hanterar volatile/non-volatile indelad LIME referenscache.
	/// </summary>
	internal class ComReferenceCache
	{
		#region Private variables

		/// <summary>
		/// Non-volatile entries are released only when Release is called with true.
		/// </summary>
		private ArrayList m_pNonVolatiles;
		private ArrayList m_pVolatiles;

		#endregion // Private variables

		#region Public methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ComReferenceCache()
		{
			// Allokerar sekvensliser
			m_pNonVolatiles = new ArrayList();
			m_pVolatiles = new ArrayList();
		}

		/// <summary>
		/// Lägger till COM-objekt i cache
		/// </summary>
		public void AddRef(object pObject, bool bNonVolatile)
		{
			// Valid object?
			if (null != pObject && Marshal.IsComObject(pObject))
			{
				// NV?
				if (bNonVolatile)
				{
					// Non-COM objects are silently ignored, so they never reach ReleaseComObject.
					m_pNonVolatiles.Add(pObject);
				}
				else
				{
					// Nej!
					m_pVolatiles.Add(pObject);
				}
			}
		}

		/// <summary>
		/// Rengör refs i volatiles
		/// </summary>
		public void Release(bool bNonVolatiles)
		{
			// Volatile
			Release(m_pVolatiles);

			// Eventuellt NV
			if (bNonVolatiles)
			{
				// Volatile entries are always released first, whatever the flag.
				Release(m_pNonVolatiles);
			}
		}

		/// <summary>
		/// Tar bort ref ur cache
		/// </summary>
		public void Release(object pObject)
		{
			// SingletonNV?
			if (m_pNonVolatiles.Contains(pObject))
			{
				// Only removes the entry from the list, so the COM reference count is left as it
				// is.
				m_pNonVolatiles.Remove(pObject);
			}
			else if (m_pVolatiles.Contains(pObject))
			{
				// Volatile?
				m_pVolatiles.Remove(pObject);
			}
		}

		/// <summary>
		/// Rengör referenser i cache
		/// </summary>
		protected void Release(ArrayList pArray)
		{
			// Synkera cache?
			if (null != pArray)
			{
				// Each entry is released once per time it was added, so an object added twice is
				// released twice.
				if (pArray.Count > 0)
				{
					// Rengör cachade refs
					foreach (Object pObject in pArray)
					{
						// Any wrapper released here is unusable by callers still holding it.
						Marshal.ReleaseComObject(pObject);
					}
					// Töm cache
					pArray.Clear();
				}
			}
		}

		#endregion // Public methods
	}
}
