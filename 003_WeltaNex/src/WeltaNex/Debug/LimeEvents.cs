/*
 * Keeps one wrapper per active inspector of the Lime application. When the active inspector
 * changes, a LimeInspector is created for it unless a tracked wrapper already reports that object.
 * A wrapper is shut down and dropped when it raises its remove event. ShutDown shuts down every
 * tracked wrapper, empties the list and detaches the COM event handler if one is held.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Lime;

using WeltaNex.Utils;
using WeltaNex.Debug;

namespace WeltaNex.Debug
{
	internal class LimeEvents
	{
		// Event
		public RemoveEventObject RemoveLimeObject;

		// Member variables
		private List<LimeEvents>  m_pEvents = new List<LimeEvents>();
		
		Lime.IApplicationEvents_AfterActiveInspectorChangedEventHandler  m_AfterActiveInspectorChanged = null;
		
		/// <summary>
		/// A null object counts as already tracked, so no wrapper is built for it; otherwise it
		/// compares by reference against each wrapper's Object, which is null in this base class.
		/// </summary>
		private bool Contains(Object p)
		{
			if (p == null)
			{
				return true;
			}
			
			for (int i = 0 ; i < m_pEvents.Count ; i++)
			{
				if (m_pEvents[i].Object == p)
				{
					return true;
				}
			}

			return false;
		}
		
		public virtual Object Object
		{
			get { return null; }
		}
		
		private void OnAfterActiveInspectorChanged()
		{
            Jalvedor.DebugPrint("AfterActiveInspectorChanged");

			if (!Contains(LimeInterop.Application.ActiveInspector))
			{
				LimeInspector pInspector = new LimeInspector(LimeInterop.Application.ActiveInspector);
				pInspector.RemoveLimeObject += new RemoveEventObject(OnRemove);
				m_pEvents.Add(pInspector);
			}
		}

		private void OnRemove(LimeEvents sender)
		{
			if (sender != null)
			{
				sender.ShutDown(false);

				if (m_pEvents.Contains(sender))
				{
					m_pEvents.Remove(sender);
				}
			}
		}

		public virtual void ShutDown(bool bNotify)
		{
			for (int  i = 0 ; i < m_pEvents.Count; i++)
			{
				m_pEvents[i].ShutDown(false);
			}

			m_pEvents.Clear();

			if (m_AfterActiveInspectorChanged != null)
			{
				(new ComAwareEventInfo(typeof(Lime.IApplicationEvents_Event), 
					"AfterActiveInspectorChanged")).RemoveEventHandler(LimeInterop.Application, 
						m_AfterActiveInspectorChanged);
				m_AfterActiveInspectorChanged = null;
			}
		}
	}
}
