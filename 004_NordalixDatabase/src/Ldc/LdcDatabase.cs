using System;
using System.Runtime.InteropServices;

namespace Nordalix.Database.Ldc
{
    /// <summary>
    /// An LdcDatabase.
    /// </summary>
    public class LdcDatabase : IDisposable
    {
        /// <summary>
        /// The underlying LDC database.
        /// </summary>
        private object _database;

        /// <summary>
        /// Indicates whether the object was disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LdcDatabase" /> class.
        /// </summary>
        /// <param name="sessionIdentifier">The session identifier.</param>
        public LdcDatabase(string sessionIdentifier)
        {
            // A session identifier is required because every component created later is bound to
            // it.
            if (string.IsNullOrWhiteSpace(sessionIdentifier))
            {
                throw new ArgumentException("sessionIdentifier must be specified.");
            }

            this.SessionIdentifier = sessionIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdcDatabase" /> class.
        /// </summary>
        /// <param name="sessionIdentifier">The session identifier.</param>
        /// <param name="server">The server name.</param>
        public LdcDatabase(string sessionIdentifier, string server)
            : this(sessionIdentifier)
        {
            // Server may be null here; it is passed as given when the component is created.
            this.Server = server;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdcDatabase" /> class.
        /// </summary>
        /// <param name="session">The session to be used.</param>
        public LdcDatabase(LdcSession session)
        {
            if (session == null)
            {
                throw new ArgumentException("session must be specified.");
            }

            // Checked before copying, so an instance is never built from a session whose
            // identifier or server fails the session's own validity test.
            if (!session.IsValid())
            {
                throw new ArgumentException("The specified session is invalid.");
            }

            this.SessionIdentifier = session.Identifier;
            this.Server = session.Server;
        }

        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>
        /// The database.
        /// </value>
        private dynamic Database
        {
            get
            {
                // The COM component is created lazily on first use with the stored server and
                // session identifier, so constructing this class never contacts the server.
                if (_database == null)
                {
                    _database =
                        LdcInterop.CreateObject("LDC.Database", this.Server, this.SessionIdentifier);
                }

                return _database;
            }
        }

        /// <summary>
        /// Gets the session identifier.
        /// </summary>
        public string SessionIdentifier { get; private set; }

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string Server { get; private set; }

        /// <summary>
        /// Gets or sets the update mode.
        /// </summary>
        /// <value>
        /// The update mode.
        /// </value>
        public UpdateMode UpdateMode
        {
            get
            {
                // The component stores the mode as an integer; casting back to UpdateMode does not
                // check that it is a defined member.
                return (UpdateMode)this.Database.UpdateMode;
            }

            set
            {
                this.Database.UpdateMode = (int)value;
            }
        }

        /// <summary>
        /// Add data to the database.
        /// </summary>
        /// <param name="data">The data to be added.</param>
        public void AddDatabase(string data)
        {
            // Null or whitespace data is ignored without error, so nothing is added.
            if (!string.IsNullOrWhiteSpace(data))
            {
                this.Database.AddDatabase(data);
            }
        }

        /// <summary>
        /// Add data to the database.
        /// Returns a XML string containing the update result.
        /// </summary>
        /// <param name="data">The data.</param>
        public string AddDatabase2(string data)
        {
            string result = string.Empty;

            // Null, empty or whitespace data skips the call and returns an empty string, which
            // callers cannot tell apart from an empty result.
            if (!string.IsNullOrWhiteSpace(data))
            {
                result = this.Database.AddDatabase2(data);
            }

            return result;
        }

        /// <summary>
        /// Adds a String.
        /// Returns a XML string containing the update result.
        /// </summary>
        /// <param name="data">The data.</param>
        public string AddString(string data)
        {
            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(data))
            {
                result = this.Database.AddString(data);
            }

            return result;
        }

        /// <summary>
        /// Gets the file.
        /// </summary>
        /// <param name="idfile">The id.</param>
        public byte[] GetFile(int idfile)
        {
            byte[] result = null;

            // Ids of zero or below never reach the component and yield null rather than an empty
            // array.
            if (idfile > 0)
            {
                result = this.Database.GetFile(idfile);
            }

            return result;
        }

        /// <summary>
        /// Remove data from the database.
        /// </summary>
        /// <param name="data">The data to be removed.</param>
        public void RemoveDatabase(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                this.Database.RemoveDatabase(data);
            }
        }

        /// <summary>
        /// Removes a member from the database.
        /// </summary>
        /// <param name="data">The data.</param>
        public void RemoveMember(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                this.Database.RemoveMember(data);
            }
        }

        /// <summary>
        /// Handles the batch.
        /// </summary>
        public string UpdateBatch2()
        {
            string result = string.Empty;

            // Only runs when an earlier call has already created the component; reading the
            // Database property here would create a fresh one with nothing to commit, so an unused
            // instance returns an empty string instead.
            if (_database != null)
            {
                result = this.Database.UpdateBatch2();
            }

            return result;
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        /// <param name="data">The data.</param>
        public void UpdateDatabase(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                this.Database.UpdateDatabase(data);
            }
        }

        /// <summary>
        /// Updates the file.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void UpdateFile(
            string xml)
        {
            // Unlike the other methods, whitespace-only XML is passed through; only null or empty
            // XML is skipped.
            if (!string.IsNullOrEmpty(xml))
            {
                // The underlying UpdateFile takes an attribute and a by-reference value, so this
                // overload passes nulls and discards whatever value comes back.
                object attribute = null;
                object value = null;
                this.Database.UpdateFile(xml, attribute, ref value);
            }
        }

        /// <summary>
        /// Updates the file.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        public void UpdateFile(
            string xml,
            string attribute,
            ref object value)
        {
            if (!string.IsNullOrEmpty(xml))
            {
                // The component may write back to value through the reference, so callers read it
                // after the call.
                this.Database.UpdateFile(xml, attribute, ref value);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(bool) already releases everything, so finalization would do no further work.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; False to release
        /// only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_database != null)
                    {
                        // Releases the runtime callable wrapper right away rather than waiting for
                        // garbage collection; the field is then cleared so a second Dispose call
                        // or a later UpdateBatch2 sees no component.
                        if (Marshal.IsComObject(_database)) Marshal.ReleaseComObject(_database);
                        _database = null;
                    }
                }
            }

            // Set on every call, so only the first Dispose(true) releases anything; a later
            // Database access would still create a new component because the getter does not check
            // this flag.
            _disposed = true;
        }
    }
}
