using System;
using System.Runtime.InteropServices;

namespace Nordalix.Database.LdcQuery
{
    public class Queries : IDisposable
    {
        private bool _disposed;

        private dynamic _queries;

        public Queries()
        {
            if (_queries == null) 
            { 
                // If the ProgID is not registered, GetTypeFromProgID returns null and
                // CreateInstance throws, so construction fails rather than leaving a null wrapper.
                _queries = Activator.CreateInstance(Type.GetTypeFromProgID("LDCQuery.Queries"));
            }
        }

        public string Text
        {
            // The dynamic result is cast so callers get a typed string; a non-string COM value
            // throws at runtime.
            get { return (string)_queries.Text; }
            set { _queries.Text = value; }
        }

        public void Load(string xml)
        {
            // Calls are bound at runtime; after Dispose the field is null and this call throws.
            _queries.Load(xml);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guards repeated Dispose calls so the COM object is released at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Free up COM resources.
                if (_queries != null)
                {
                    // ReleaseComObject decrements the runtime callable wrapper's count; nulling
                    // the field afterwards stops a second Dispose from releasing it again.
                    Marshal.ReleaseComObject(_queries);
                    _queries = null;
                }
            }

            _disposed = true;
        }
    }

    public class Query : IDisposable
    {
        private bool _disposed;

        private dynamic _query;

        public Query()
        {
            if (_query == null) 
            {
                _query = Activator.CreateInstance(Type.GetTypeFromProgID("LDCQuery.Query"));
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
                    Marshal.ReleaseComObject(_query);
                    _query = null;
                }
            }

            _disposed = true;
        }
    }
}
