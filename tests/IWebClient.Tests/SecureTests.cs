/*
 * eAuth sign-in and secure queries through EAuthLogin and the stand-in server.
 */
using System;
using System.Data;
using Xunit;

namespace IWebClient.Tests
{
    /// <summary>
    /// Checks EAuthLogin against the local test server: a correct password signs in and lets a
    /// query return jdoe's two inspections, a wrong password throws eAuthException and leaves
    /// Authenticated false with no UMAToken, and a query before any sign-in throws an exception
    /// whose message contains "not authenticated".
    /// </summary>
    public class SecureTests : StandInTest
    {
        [Fact]
        public void SignedInUserQueriesTheSecureService()
        {
            EAuthLogin login = new EAuthLogin();

            login.EAuthenticate("jdoe", "forest2026");
            // ORDER BY inspection_id fixes the row order, so Rows[1] checked below is always
            // jdoe's second inspection.
            DataTable table = login.GetDataTable("SELECT forest_id, result FROM inspections WHERE inspector = 'jdoe' ORDER BY inspection_id");

            Assert.True(login.Authenticated);
            Assert.Equal("jdoe", login.UserName);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("follow-up", table.Rows[1]["result"]);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            EAuthLogin login = new EAuthLogin();

            Assert.Throws<eAuthException>(() => login.EAuthenticate("jdoe", "wrong"));

            Assert.False(login.Authenticated);
            Assert.Null(login.UMAToken);
        }

        [Fact]
        public void QueryWithoutSignInIsRefused()
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => new EAuthLogin().GetDataTable("SELECT name FROM forests"));

            Assert.Contains("not authenticated", ex.Message);
        }
    }
}
