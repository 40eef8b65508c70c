/*
 * Represents a database user as an attributed item whose Username is its username attribute. A
 * created user gets an id, fresh from IdProvider when none is given, and New state. A loaded user
 * reads iduser from its element and starts as Undefined. ToSimple gives the simple form, and
 * Validate adds the user rules after the base checks.
 */
using System;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A user of the database (&lt;user iduser username&gt;).
    /// </summary>
    public class User : AttributedItem, IUser, ISimpleConverter
    {
        internal User(Database database, UserCollection users)
            : this(database, users, IdProvider.GetNextId())
        {
        }

        internal User(Database database, UserCollection users, int idnew)
            : base(database, users)
        {
            // Unlike the XML path, this constructor does no null check of its own.
            Users = users;
            Id = idnew;
            State = ItemState.New;
        }

        internal User(Database database, UserCollection users, XElement element)
            : base(database, users)
        {
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Users = users;
            OwnerElement = element;
            // A missing iduser attribute gives id 0.
            Id = element.GetAttributeValueInt("iduser", 0);
            State = ItemState.Undefined;
        }

        public string Username
        {
            get { return GetAttribute("username"); }
            set { SetAttribute("username", value); }
        }

        public UserCollection Users { get; private set; }

        public SimpleItem ToSimple()
        {
            return new Simple.User(Id, ToSimpleAttributes(), Template);
        }

        public override void Validate()
        {
            base.Validate();
            new UserValidation(this).Validate();
        }
    }
}
