/*
 * Wraps a COM inspector and hooks its close and show events; closing runs ShutDown, which unhooks
 * both handlers, releases the COM object fully and, if asked, reports removal through
 * RemoveLimeObject.
 */
using System.Runtime.InteropServices;

namespace WeltaNex.Debug
{
  internal class LimeInspector: LimeEvents
  {
    private Lime.Inspector m_Inspector = null;
    /// <summary>
    /// Handlers are kept so the same delegate instances can be unsubscribed in ShutDown.
    /// </summary>
    private Lime.IInspectorEvents_AfterCloseEventHandler m_AfterClose = null;
    private Lime.IInspectorEvents_AfterShowEventHandler m_AfterShow = null;

    /// <summary>
    /// Watches the inspector until it closes.
    /// </summary>
    public LimeInspector(Lime.Inspector pInspector)
    {
      m_Inspector = pInspector;
      m_AfterClose = new Lime.IInspectorEvents_AfterCloseEventHandler(AfterClose);
      m_AfterShow = new Lime.IInspectorEvents_AfterShowEventHandler(AfterShow);
      m_Inspector.AfterClose += m_AfterClose;
      m_Inspector.AfterShow += m_AfterShow;
    }

    public override object Object
    {
      get { return m_Inspector; }
    }

    void AfterClose()
    {
      this.ShutDown(true);
    }

    void AfterShow()
    {

    }

    public override void ShutDown(bool bNotify)
    {
      if (m_Inspector != null)
      {
        if (m_AfterClose != null)
        {
          m_Inspector.AfterClose -= m_AfterClose;
          m_AfterClose = null;
        }

        if (m_AfterShow != null)
        {
          m_Inspector.AfterShow -= m_AfterShow;
          m_AfterShow = null;
        }

        while (Marshal.ReleaseComObject(m_Inspector) > 0) ;

        // After the release loop drops every COM reference, clearing the field makes later
        // ShutDown calls skip unhooking and release.
        m_Inspector = null;
      }

      // Notification still fires when the inspector was already released.
      if (bNotify && (RemoveLimeObject != null))
      {
        RemoveLimeObject(this);
      }
    }
  }
}
