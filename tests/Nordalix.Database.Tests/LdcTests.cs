/*
 * Tests the LDC layer directly against the database prepared by MariaDbFixture: sessions and
 * login, the administrator check, stored procedures, and writing a file in a batch. The fixture is
 * shared by every test in the class and supplies the database name, the password and two logins,
 * one administrator and one plain user. Sessions are created in each test. Some are disposed
 * through using, one is logged out explicitly, and the others are left after a failed login.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Nordalix.Database.Ldc;
using Xunit;

namespace Nordalix.Database.Tests
{
    public class LdcTests : IClassFixture<MariaDbFixture>
    {
        private readonly MariaDbFixture _db;

        public LdcTests(MariaDbFixture db)
        {
            _db = db;
        }

        [Fact]
        public void Login_gives_a_valid_session_until_logout()
        {
            var session = new LdcSession(MariaDbFixture.Database);
            session.Login(_db.User, MariaDbFixture.Password);
            Assert.True(session.IsValid());

            session.Logout();
            Assert.False(session.IsValid());
        }

        [Fact]
        public void Login_with_a_wrong_password_fails()
        {
            var session = new LdcSession(MariaDbFixture.Database);
            // A wrong password surfaces as a COMException and leaves the session invalid.
            Assert.Throws<COMException>(() => session.Login(_db.User, "wrong"));
            Assert.False(session.IsValid());
        }

        [Fact]
        public void Login_with_an_unknown_session_identifier_fails()
        {
            var session = new LdcSession(MariaDbFixture.Database);
            // Login with a single string takes a session identifier, and an identifier the server
            // does not know throws InvalidSessionException.
            Assert.Throws<InvalidSessionException>(() => session.Login("{00000000-0000-0000-0000-000000000000}"));
        }

        [Fact]
        public void Only_members_of_group_1_are_administrators()
        {
            // Both sessions are open on the same database at once, each under its own login, and
            // are checked independently.
            using (var admin = new LdcSession(MariaDbFixture.Database))
            using (var user = new LdcSession(MariaDbFixture.Database))
            {
                admin.Login(_db.Admin, MariaDbFixture.Password);
                user.Login(_db.User, MariaDbFixture.Password);
                Assert.True(admin.IsAdministrator());
                Assert.False(user.IsAdministrator());
            }
        }

        [Fact]
        public void Execute_returns_rows_output_and_return_value_computed_from_the_input()
        {
            // A StoredProcedure is built from a database name and a procedure name alone, with no
            // session.
            var procedure = new StoredProcedure(MariaDbFixture.Database, "csp_double");
            procedure.Parameters.Add("@Value", 21);
            procedure.Parameters.Add("@Doubled", 0, ParameterDirection.InOut);

            ProcedureResult result = procedure.Execute();

            Assert.Equal("42", (string)result.Data.Element("row").Attribute("doubled"));
            Assert.Equal(42, Convert.ToInt32(result.OutputParameters["@Doubled"]));
            // For the input 21 the test expects the row and @Doubled both at 42, and a return
            // value of 22.
            Assert.Equal(22, result.ReturnValue);
        }

        [Fact]
        public void Execute_of_a_missing_procedure_or_database_fails_with_its_own_exception()
        {
            var procedure = new StoredProcedure(MariaDbFixture.Database, "csp_missing");
            // Each failure carries the name that was missing: the procedure name on
            // StoredProcedureNotFoundException and the database name on DatabaseNotFoundException.
            Assert.Equal("csp_missing", Assert.Throws<StoredProcedureNotFoundException>(() => procedure.Execute()).ProcedureName);

            var database = new StoredProcedure("ldc_no_such_database", "csp_double");
            Assert.Equal("ldc_no_such_database", Assert.Throws<DatabaseNotFoundException>(() => database.Execute()).DatabaseName);
        }

        [Fact]
        public void A_file_written_in_a_batch_is_read_back_by_id()
        {
            using (var session = new LdcSession(MariaDbFixture.Database))
            {
                session.Login(_db.User, MariaDbFixture.Password);
                using (var database = new LdcDatabase(session))
                {
                    // Next excludes its upper bound, so the id falls between 100000 and 999999,
                    // which makes a clash with a file left by an earlier run on the shared
                    // database unlikely.
                    int id = new Random().Next(100000, 1000000);
                    // UpdateFile queues the file and UpdateBatch2 writes the batch. GetFile with
                    // the same id is then expected to return the bytes 1, 2, 3.
                    database.UpdateFile(string.Format("<xml><file idfile=\"{0}\" filetype=\"3\">AQID</file></xml>", id));
                    database.UpdateBatch2();
                    Assert.Equal(new byte[] { 1, 2, 3 }, database.GetFile(id));
                }
            }
        }
    }
}
