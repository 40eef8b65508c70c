/*
 * Integration tests that drive the telephony add-in through a host object, against an HTTP server
 * from ServerFixture that all tests in the class share. Each test builds a new host database and
 * may store credentials. It answers the login form on a timer while dialing, then checks the dials
 * the server recorded, how often the form appeared and which credentials were saved.
 */
using System.Linq;
using System.Windows.Forms;
using Telavox.Utils;
using Xunit;

namespace Nordalix.Telavox.Tests
{
    public class AddinTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _fixture;

        public AddinTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        private int DialsTo(string number)
        {
            // Counts matching dials instead of using Single, so a test can also assert that no
            // dial was made.
            lock (_fixture.Server.Dials)
                return _fixture.Server.Dials.Count(d => d.Number == number);
        }

        private static void StoreCredentials(TelavoxHost host, string username, string password)
        {
            new CredentialStore { Username = username, Password = password }.StoreCredentials(host.Application);
        }

        [Fact]
        public void DialWithStoredCredentialsReachesTheServer()
        {
            var host = new TelavoxHost(_fixture.Url);
            StoreCredentials(host, "anna", "telavox1");

            // A null answer would cancel any form, so zero forms shown proves the stored
            // credentials were used.
            using (host.AnswerLoginForm(null, null, false))
                host.Dialer.Dial("+46701000001");

            Assert.Equal(0, host.LoginFormsShown);
            // Single fails unless the number was dialed exactly once, and each test uses its own
            // number because the server is shared.
            var dial = _fixture.Server.Dials.Single(d => d.Number == "+46701000001");
            Assert.Equal("anna", dial.User);
            Assert.True(dial.AutoAnswer);
        }

        [Fact]
        public void WrongStoredCredentialsLeadToTheLoginFormAndThenTheDial()
        {
            var host = new TelavoxHost(_fixture.Url);
            StoreCredentials(host, "anna", "wrong");

            // The stored password is rejected, so the form appears and its answer is used for the
            // dial.
            using (host.AnswerLoginForm("anna", "telavox1", false))
                host.Dialer.Dial("+46701000002");

            Assert.Equal(1, host.LoginFormsShown);
            Assert.Contains(host.Application.Messages, m => m.Contains("Wrong user name or password."));
            Assert.Equal(1, DialsTo("+46701000002"));
        }

        [Fact]
        public void CancellingTheLoginDialsNothing()
        {
            var host = new TelavoxHost(_fixture.Url);

            // With no stored credentials the form appears and is cancelled, so nothing is dialed.
            using (host.AnswerLoginForm(null, null, false))
                host.Dialer.Dial("+46701000003");

            Assert.Equal(1, host.LoginFormsShown);
            Assert.Equal(0, DialsTo("+46701000003"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PasswordIsStoredOnlyWhenRememberedAndLogoutClearsIt(bool remember)
        {
            var host = new TelavoxHost(_fixture.Url);
            using (host.AnswerLoginForm("anna", "telavox1", remember))
                host.Dialer.Dial("+46701000004");

            var stored = new CredentialStore();
            stored.LoadCredentials(host.Application);
            Assert.Equal("anna", stored.Username);
            // The user name is stored either way, but the password only when Remember was ticked;
            // otherwise it is empty.
            Assert.Equal(remember ? "telavox1" : "", stored.Password);

            // The host answers the confirmation with Yes.
            ((Button)host.Tab.Controls["LogoutButton"]).PerformClick();
            stored.LoadCredentials(host.Application);
            Assert.Equal("", stored.Username);
            Assert.Equal("", stored.Password);

            // Logged out, the next dial asks for credentials again.
            using (host.AnswerLoginForm(null, null, false))
                host.Dialer.Dial("+46701000005");
            // LoginFormsShown adds up across both answer scopes on this host, and the second form
            // is cancelled, so nothing is dialed.
            Assert.Equal(2, host.LoginFormsShown);
            Assert.Equal(0, DialsTo("+46701000005"));
        }

        [Fact]
        public void MobileSettingSavedByTheTabIsReadBackAndDialsTheMobile()
        {
            var host = new TelavoxHost(_fixture.Url);
            Assert.Equal("Telavox", host.Tab.Caption);
            var useMobile = (CheckBox)host.Tab.Controls["UseMobile"];
            Assert.False(useMobile.Checked);

            useMobile.Checked = true;
            // Apply saves the setting to the database file, and a new application object then
            // reads it back.
            host.Tab.Apply();

            var reopened = new Lime.Application(host.DatabaseFile);
            Assert.True(new TelavoxSettings(reopened).UseMobileCallouts);
            StoreCredentials(host, "anna", "telavox1");
            host.Dialer.Dial("+46701000006");
            // With credentials stored and the mobile setting on, the dial reaches the server
            // marked as a mobile call.
            Assert.True(_fixture.Server.Dials.Single(d => d.Number == "+46701000006").Mobile);
        }
    }
}
