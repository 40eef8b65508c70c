/*
 * Command-line example that logs in through an LdcSession, builds structure on a Full.Database and
 * saves it. It then reads the structure back through a second Database on the same session and
 * prints it. Everything is added in memory first and written by the single Save call. Print walks
 * the tables with their fields, then relations, groups with their users, users, and policies with
 * their members' access.
 */
using System;
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Full;
using Nordalix.Database.Ldc;

namespace DatabaseStructure
{
    /// <summary>
    /// Opens a database's structure, adds a table with two fields and a relation, a group, a user
    /// and a policy, saves, opens the structure again and prints what it finds.
    /// Usage: DatabaseStructure.exe database user password
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly three arguments are required; otherwise the usage text goes to stderr with
            // exit code 2, while success returns 0.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: DatabaseStructure.exe database user password");
                return 2;
            }

            // The using block disposes the session even when a step throws, but Logout is reached
            // only when every step succeeds.
            using (var session = new LdcSession(args[0]))
            {
                session.Login(args[1], args[2]);

                var database = new Nordalix.Database.Administration.Full.Database(session);
                Table person = database.Tables.Add("person");
                person.Fields.Add("firstname", "text");
                person.Fields.Add("birthdate", "date");
                // Both sides of this relation are on the person table.
                database.Relations.Add(person, "manager", true, person, "staff", false);
                Group sales = database.Groups.Add("sales");
                User user = database.Users.Add("maria");
                sales.AddUser(user);
                Policy policy = database.Policies.Add("person data");
                policy.AddMember(sales, AccessType.ReadWrite);
                person.Policy = policy;
                // Save comes after every addition, including the policy assignment on the table.
                database.Save();
                Console.WriteLine("Saved.");

                // A new Database built from the same session, rather than the saved instance,
                // makes the printout show what was read back.
                Print(new Nordalix.Database.Administration.Full.Database(session));
                session.Logout();
            }
            return 0;
        }

        private static void Print(Nordalix.Database.Administration.Full.Database database)
        {
            Console.WriteLine("Database {0}:", database.Name);
            foreach (Table table in database.Tables)
            {
                // A table without a policy prints an empty policy name.
                Console.WriteLine("  table {0} (id {1}, display name '{2}', policy '{3}')",
                    table.Name, table.Id, table.DisplayName.GetString(), table.Policy != null ? table.Policy.Name : "");
                foreach (Field field in table.Fields)
                {
                    Console.WriteLine("    field {0} (id {1}, {2})", field.Name, field.Id, field.FieldType.Name);
                }
            }
            foreach (Relation relation in database.Relations)
            {
                Console.WriteLine("  relation {0}: {1}.{2} - {3}.{4}", relation.Id,
                    relation.Field1.Table.Name, relation.Field1.Name, relation.Field2.Table.Name, relation.Field2.Name);
            }
            foreach (Group group in database.Groups)
            {
                Console.WriteLine("  group {0} (id {1}), users: {2}", group.Name, group.Id,
                    string.Join(", ", group.Users.Select(u => u.Username)));
            }
            foreach (User user in database.Users)
            {
                Console.WriteLine("  user {0} (id {1})", user.Username, user.Id);
            }
            foreach (Policy policy in database.Policies)
            {
                // Each member is looked up in Groups twice, once for its name and once to ask the
                // policy for its access.
                Console.WriteLine("  policy {0} (id {1}): {2}", policy.Name, policy.Id,
                    string.Join(", ", policy.Members.Select(g => database.Groups.Lookup(g).Name + " " + policy.GetAccess(database.Groups.Lookup(g)))));
            }
        }
    }
}
