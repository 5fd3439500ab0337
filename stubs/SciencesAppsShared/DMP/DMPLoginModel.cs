// Stand-in for the DMP (Athena data management platform) client library: the login, given by the caller.
namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public class DMPLoginModel : IDMPLoginModel
    {
        public bool LoggedIn => LoggedInForUser != null;

        public string LoggedInForUser { get; private set; }

        public void LogIn(string user) => LoggedInForUser = user;
    }
}
