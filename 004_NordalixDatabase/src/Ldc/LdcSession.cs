using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Nordalix.Database.Ldc
{
    /// <summary>
    /// Wraps an <see cref="LdcSession">LdcSession</see> object, used to connect to an LDC database.
    /// </summary>
    public class LdcSession : IDisposable
    {
        /// <summary>
        /// The client name and version reported to LDC.Session when logging in.
        /// </summary>
        private static readonly string _version;

        /// <summary>
        /// The identifier of the current session.
        /// </summary>
        private string _identifier;

        /// <summary>
        /// Will be <c>true</c> if current was logged in by the login que.
        /// </summary>
        private bool _loggedInWithIdentifier;

        /// <summary>
        /// Gets the Server this session is connected to.
        /// </summary>
        /// <value>The server this session is connected to.</value>
        public string Server { get; private set; }

        /// <summary>
        /// Gets the Database this session is connected to.
        /// </summary>
        /// <value>The database this session is connected to.</value>
        public string Database { get; private set; }

        /// <summary>
        /// Gets the user name of the user currently logged in.
        /// </summary>
        /// <value>The name of the user currently logged in.</value>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the identifier of this session.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier
        {
            get { return this._identifier; }
        }

        /// <summary>
        /// Initializes the <see cref="LdcSession"/> class.
        /// </summary>
        static LdcSession()
        {
            _version = string.Format(
                "{0} {1}",
                Assembly.GetExecutingAssembly().GetName().Name,
                Assembly.GetExecutingAssembly().GetName().Version);

            // Caps the reported client string at 64 characters; a longer assembly name and version
            // is cut off, a shorter one is kept whole.
            _version = _version.Substring(0, Math.Min(_version.Length, 64));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdcSession"/> class.
        /// </summary>
        /// <param name="database">The database to connect to.</param>
        public LdcSession(string database)
            : this(Environment.MachineName, database)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdcSession"/> class.
        /// </summary>
        /// <param name="server">The server to connect to.</param>
        /// <param name="database">The database to connect to.</param>
        public LdcSession(string server, string database)
        {
            // Both values are required; the message names whichever of them is missing.
            if (string.IsNullOrEmpty(server) && string.IsNullOrEmpty(database))
            {
                throw new ArgumentException("Server and database must be specified.");
            }
            else if (string.IsNullOrEmpty(server))
            {
                throw new ArgumentException("Server must be specified.");
            }
            else if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentException("Database must be specified.");
            }

            this.Server = server;
            this.Database = database;

            // Starts with an empty identifier rather than null, so IsValid reports false and
            // Logout still goes on to the server branch.
            this._identifier = string.Empty;
            this._loggedInWithIdentifier = false;
        }

        /// <summary>
        /// Login to a database with a logon identifier from the login queue.
        /// </summary>
        /// <param name="identifier">A QueueItemID from the login queue.</param>
        public void Login(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException("Identifier must be specifed.");
            }

            // The identifier is stored first because IsValid reads it from the field; on failure
            // it is reset to empty before throwing.
            this._identifier = identifier;

            if (this.IsValid())
            {
                this._loggedInWithIdentifier = true;
                return;
            }
            else
            {
                this._identifier = string.Empty;
                this._loggedInWithIdentifier = false;

                // IsValid has already cleared the identifier by this point; the reset above only
                // restates that and clears the queue flag.
                throw new InvalidSessionException(string.Format(
                    "The specified sessionidentifier '{0}' is invalid.",
                    identifier));
            }
        }

        /// <summary>
        /// Login using a user name and a password.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        public void Login(string userName, string password)
        {
            dynamic session = null;

            // The user name is recorded before sign-in, so it stays set even if the login call
            // throws.
            this.UserName = userName;

            try
            {
                session = LdcInterop.CreateObject("LDC.Session", this.Server);

                try
                {
                    // An empty or null user name switches to integrated authentication, and the
                    // password is then ignored.
                    if (string.IsNullOrEmpty(userName))
                    {
                        this._identifier = session.Authenticate(this.Database, Environment.MachineName, true, _version, string.Empty, true);
                    }
                    else
                    {
                        this._identifier = session.Login(userName, password, this.Database, Environment.MachineName, true, _version);
                    }
                }
                catch (TargetInvocationException)
                {
                    throw;
                }

                try
                {
                    // For any user other than ID 1, every group the user belongs to is activated,
                    // so later checks such as IsAdministrator see all of them.
                    if (session.UserID != 1)
                    {
                        session.ActiveGroups = session.AllGroups;
                    }
                }
                catch (TargetInvocationException)
                {
                    throw;
                }
            }
            finally
            {
                if (session != null && Marshal.IsComObject(session))
                {
                    // Every COM object created here is fully released in a finally block, so the
                    // server-side component is freed even when a call fails.
                    Marshal.FinalReleaseComObject(session);
                }
            }
        }

        /// <summary>
        /// Logout from a database.
        /// </summary>
        public void Logout()
        {
            dynamic session = null;

            // Only null skips the logout; an empty identifier from a failed or finished login
            // still reaches the server call below.
            if (this._identifier == null)
            {
                return;
            }

            // A queued identifier is never logged out on the server here; only the local state is
            // reset, so the queue's session stays open.
            if (this._loggedInWithIdentifier)
            {
                this._identifier = string.Empty;
                this._loggedInWithIdentifier = false;
            }
            else
            {
                try
                {
                    session = LdcInterop.CreateObject("LDC.Session", this.Server);

                    if (session != null)
                    {
                        // The identifier and user name are cleared only after the server call
                        // returns, so a failed logout leaves them in place and the call can be
                        // retried.
                        session.Logout(this._identifier);

                        this._identifier = string.Empty;

                        this.UserName = null;
                    }
                }
                finally
                {
                    if (session != null && Marshal.IsComObject(session))
                    {
                        Marshal.FinalReleaseComObject(session);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this session's user is an administrator.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the user is an administrator; otherwise <c>false</c>.
        /// </returns>
        public bool IsAdministrator()
        {
            dynamic session = null;
            bool isAdmin = false;

            try
            {
                // Opens a session object bound to the current identifier, so the group list
                // belongs to this session's user.
                session = LdcInterop.CreateObject("LDC.Session", this.Server, this._identifier);
                // Group 1 among the active groups marks an administrator; if the session has no
                // active groups this cast yields null and Contains throws.
                isAdmin = ((object)session.ActiveGroups as object[]).Contains(1);
            }
            finally
            {
                if (session != null && Marshal.IsComObject(session))
                {
                    Marshal.FinalReleaseComObject(session);
                }
            }

            return isAdmin;
        }

        /// <summary>
        /// Determines whether the specified identifier is valid, i.e. user is logged in.
        /// </summary>
        /// <returns><c>true</c> if the specified identifier is valid; otherwise, <c>false</c>.</returns>
        public bool IsValid()
        {
            bool isValid = false;
            if (!string.IsNullOrEmpty(this._identifier))
            {
                dynamic dataStructure = null;

                try
                {
                    // A session is judged valid only by whether a data structure object can be
                    // created with the identifier; any exception counts as invalid and clears the
                    // identifier.
                    dataStructure = LdcInterop.CreateObject("LDC.DataStructure", this.Server, this._identifier);
                    isValid = true;
                }
                catch
                {
                    this._identifier = string.Empty;
                }
                finally
                {
                    if (dataStructure != null && Marshal.IsComObject(dataStructure))
                    {
                        Marshal.FinalReleaseComObject(dataStructure);
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="LdcSession"/> object.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Dispose swallows any logout failure, so disposing never throws even when the
                // server cannot be reached.
                this.Logout();
            }
            catch
            {
            }
        }
    }
}
