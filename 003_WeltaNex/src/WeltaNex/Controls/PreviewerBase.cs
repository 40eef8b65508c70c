/*
 * Keeps a report, its page setup and a printable component for a preview, and tells listeners
 * through two event fields when the document should be rebuilt or the component has been replaced.
 * Subclasses set the component with the protected SetComponent, which raises ComponentChanged, and
 * pass change notifications to OnRefreshDocument.
 */
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using WeltaNex.Interfaces;
using WeltaNex.Reports;

namespace WeltaNex.Controls
{
    internal class PreviewerBase
    {
        public EventHandler ComponentChanged;
        public EventHandler RefreshDocument;

        private IPrintable m_pComponent;
        private IReportPageSetup m_pPageSetup;
        private Report m_pReport;

        private bool m_bSuspendEvents;

        protected PreviewerBase(Report pReport, IReportPageSetup pPageSetup, IPrintable pComponent)
        {
            m_pComponent = pComponent;
            m_pReport = pReport;
            m_pPageSetup = pPageSetup;
        }

        public IReportPageSetup PageSetup
        {
            get { return m_pPageSetup; }
        }

        public Report Report
        {
            get { return m_pReport; }
        }

        /// <summary>
        /// Raises RefreshDocument only while a component is held and events are not suspended, so
        /// after Terminate or SuspendEvents these notifications are dropped.
        /// </summary>
        protected void OnRefreshDocument(object sender, object e)
        {
            if (m_pComponent != null)
                if (!m_bSuspendEvents)
                    if (RefreshDocument != null)
                        RefreshDocument.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Unlike OnRefreshDocument, this lifts any suspension and raises RefreshDocument even when
        /// no component is held.
        /// </summary>
        public void Refresh()
        {
            if (m_bSuspendEvents)
                m_bSuspendEvents = false;

            if (RefreshDocument != null)
                RefreshDocument.Invoke(this, new EventArgs());
        }

        public void ResumeEvents()
        {
            m_bSuspendEvents = false;
        }

        protected void SetComponent(IPrintable pComponent)
        {
            m_pComponent = pComponent;
            if (ComponentChanged != null)
                ComponentChanged.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Copies the stored component, which may be null, onto the given link.
        /// </summary>
        public virtual void SetComponent(PrintableComponentLink pLink)
        {
            pLink.Component = m_pComponent;
        }

        public void SuspendEvents()
        {
            m_bSuspendEvents = true;
        }

        public void Terminate()
        {
            if (m_pComponent != null)
                m_pComponent = null;
        }
    }
}
