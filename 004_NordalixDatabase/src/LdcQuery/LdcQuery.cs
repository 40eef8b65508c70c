using System;
using System.Runtime.InteropServices;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.LdcQuery
{
    /// <summary>
    /// Wraps a COM object created by ProgID and reaches its members through dynamic, so member
    /// names are bound only at run time and a misspelled or missing member throws when called, not
    /// when compiled.
    /// </summary>
    public class Queries : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// The COM object owned by this instance; Dispose releases it and sets it to null.
        /// </summary>
        private dynamic _queries;

        public Queries()
        {
            if (_queries == null) 
            { 
                // If the ProgID is not registered, CreateObject throws TypeLoadException, so
                // construction fails rather than leaving a null wrapper.
                _queries = LdcInterop.CreateObject("LDCQuery.Queries");
            }
        }

        public string Text
        {
            // The cast turns the late-bound result into a string and throws at run time if the COM
            // property returns something else.
            get { return (string)_queries.Text; }
            set { _queries.Text = value; }
        }

        public void Load(string xml)
        {
            _queries.Load(xml);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Free up COM resources.
                if (_queries != null)
                {
                    // ReleaseComObject throws for objects that are not COM objects, hence the
                    // IsComObject guard.
                    if (Marshal.IsComObject(_queries)) Marshal.ReleaseComObject(_queries);
                    _queries = null;
                }
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Same wrapper and lifetime rules as Queries, but bound to the LDCQuery.Query ProgID.
    /// </summary>
    public class Query : IDisposable
    {
        private bool _disposed;

        private dynamic _query;

        public Query()
        {
            if (_query == null) 
            {
                _query = LdcInterop.CreateObject("LDCQuery.Query");
            }
        }

        public string Text
        {
            get { return (string)_query.Text; }
            set { _query.Text = value; }
        }

        public void Load(string xml)
        {
            _query.Load(xml);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Free up COM resources.
                if (_query != null)
                {
                    // After this, any call to Text or Load fails, because binding on a null
                    // dynamic throws.
                    if (Marshal.IsComObject(_query)) Marshal.ReleaseComObject(_query);
                    _query = null;
                }
            }

            _disposed = true;
        }
    }
}
