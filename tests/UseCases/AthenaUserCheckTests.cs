/*
 * Tests the Athena user check. It passes when the dataset id, the logged-in user or the Athena
 * user is missing, or when the two names differ only in case; otherwise it fails with a message
 * naming both users.
 */
using Applications.Epu.Datamodel;
using Applications.Epu.UseCases.SanityChecks;
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using Xunit;

namespace Tests.UseCases
{
    public class AthenaUserCheckTests
    {
        [Theory]
        [InlineData(null, "bob", "alice", true)]
        [InlineData("D1", null, "alice", true)]
        [InlineData("D1", "bob", null, true)]
        [InlineData("D1", "ALICE", "alice", true)]
        [InlineData("D1", "bob", "alice", false)]
        public void Check_OkUnlessLoggedInUserDiffers(string datasetId, string loggedInUser, string athenaUser, bool ok)
        {
            var login = new DMPLoginModel();
            // A null user means nobody logs in on the login model.
            if (loggedInUser != null)
            {
                login.LogIn(loggedInUser);
            }

            var check = new AthenaUserCheck(new MultiGridSession { AthenaUserName = athenaUser }, new DMPSession { DatasetId = datasetId }, login);

            var result = check.Check();

            Assert.Equal(ok, result.Succeeded);
            // A passing check carries an empty message rather than null.
            Assert.Equal(ok ? string.Empty : "All sessions should have the same Athena user name. Expected 'alice' but it was 'bob'.", result.Message);
        }
    }
}
