// Stand-in for the DMP (Athena data management platform) client library: who is logged in to the DMP.
namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public interface IDMPLoginModel
    {
        bool LoggedIn { get; }

        string LoggedInForUser { get; }
    }
}
