using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Simple;
using Simple = Nordalix.Database.Administration.Simple;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Contains all <see cref="User"/>s in the overlying <see cref="Database"/>.
    /// </summary>
    public class UserCollection : AttributedItemCollection<User>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserCollection"/> class.
        /// </summary>
        /// <param name="database">The database instance.</param>
        internal UserCollection(Database database)
            : base(database)
        {
            // Unlike tables, every user element is loaded, with no id filter.
            this.Items.AddRange(
                    from i in database.DatabaseStructure.Elements("user")
                    select new User(database, this, i));
        }

        /// <summary>
        /// Adds a new <see cref="User"/> based from a simple <see cref="User"/>.
        /// </summary>
        /// <param name="simpleUser">A simple <see cref="User"/>.</param>
        /// <returns>Newly added <see cref="User"/>.</returns>
        internal User Add(Simple.User simpleUser)
        {
            // All checks run before any user is created, so a rejected user leaves no trace in the
            // collection.
            if (simpleUser == null)
            {
                throw new ArgumentRequiredException("simpleUser");
            }

            if (simpleUser.State != ItemState.New)
            {
                throw new ItemStateException(
                        "user", simpleUser.Id, simpleUser.State, ItemState.New);
            }

            if (this.Lookup(simpleUser.Id) != null)
            {
                throw new ItemAlreadyAddedException("user", simpleUser.Id);
            }

            // A blank username skips the duplicate check.
            if (!string.IsNullOrWhiteSpace(simpleUser.Username))
            {
                if (this.Lookup(simpleUser.Username) != null)
                {
                    throw new ItemAlreadyExistsException("user", simpleUser.Username);
                }
            }

            // On a hosting server the user must pass hosting validation first; if it throws,
            // nothing is added.
            if (HostingValidation.IsHostingServer)
            {
                var validator = new HostingValidation();

                validator.ValidateUser(simpleUser);

                // Runs before the user is created, so it is not undone by the rollback in the
                // catch below.
                HostingValidation.SaveUserInLookup(simpleUser.Username, this.Database.Name);
            }

            User user = null;

            try
            {
                // The simple user's id is kept.
                user = new User(this.Database, this, simpleUser.Id);
                this.Items.Add(user);

                user.Merge(simpleUser);
                _log.Info("Added user.");
            }
            catch (Exception ex)
            {
                // Rollback: a user that fails to merge is deleted, so the collection never holds a
                // half-merged user.
                if (user != null)
                {
                    user.Delete();
                }

                // Failures are wrapped in AddItemException.
                throw new AddItemException("user", ex);
            }

            return user;
        }

        /// <summary>
        ///  Creates a new <see cref="User"/>.
        /// </summary>
        /// <returns>User instance</returns>
        internal User Add()
        {
            User user = null;

            try
            {
                // No username is set here; the caller assigns it afterwards.
                user = new User(this.Database, this);
                this.Items.Add(user);

                _log.Info("Added user.");
            }
            catch (Exception ex)
            {
                if (user != null)
                {
                    user.Delete();
                }

                throw new AddItemException("user", ex);
            }
            return user;
        }

        /// <summary>
        ///  Creates a new <see cref="User"/>.
        /// </summary>
        /// <returns>User instance</returns>
        public User Add(string username)
        {
            // Performs no blank-name or duplicate check before creating the user.
            User user = null;

            try
            {
                user = new User(this.Database, this);
                this.Items.Add(user);

                // Set after the user is in Items; if setting it throws, the user is deleted again.
                user.Username = username;

                _log.InfoFormat("Added user. [username={0}]", username);
            }
            catch (Exception ex)
            {
                if (user != null)
                {
                    user.Delete();
                }

                throw new AddItemException("user", username, ex);
            }

            return user;
        }

        #region AttributedObjectCollection<User> implementation

        /// <summary>
        /// Gets a <see cref="User"/> from its Username attribute.
        /// </summary>
        /// <param name="key">Username of the <see cref="User"/>.</param>
        /// <returns>
        /// The instance of the given username or <c>null</c>
        /// if no match is made.
        /// </returns>
        public override User Lookup(string key)
        {
            // Case-insensitive match; throws if two users share a username that differs only in
            // case.
            return this.Items.SingleOrDefault
                    (u => string.Compare(u.Username, key, true) == 0);
        }

        /// <summary>
        /// Create an item from an element, and return it.
        /// </summary>
        /// <param name="element">An element that describes the item.</param>
        /// <returns>User from XElement object.</returns>
        protected override User ProvideItemFromElement(XElement element)
        {
            // A user with the same iduser is refreshed in place rather than replaced.
            User user = this.Lookup(element.GetAttributeValueInt("iduser"));

            if (user != null)
            {
                user.Refresh(element);
            }
            else
            {
                user = new User(this.Database, this, element);
            }

            return user;
        }

        /// <summary>
        /// Refreshes item collection from server.
        /// </summary>
        public override void Refresh()
        {
            this.Refresh(this.Database.DatabaseStructure.Elements("user"));
        }

        #endregion

        /// <summary>
        /// Returns a simple version of this <see cref="UserCollection"/>
        /// including all its <see cref="User"/>.
        /// </summary>
        /// <returns>A simple <see cref="UserCollection"/>.</returns>
        internal SimpleItemCollection<Simple.User> ToSimple()
        {
            var simpleConnections = new SimpleItemCollection<Simple.User>();
            foreach (var user in this.ToArray())
            {
                simpleConnections.Add(user.ToSimple() as Simple.User);
            }

            return simpleConnections;
        }
    }
}
