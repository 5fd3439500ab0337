// Stand-in for the DMP (Athena data management platform) client library: the program's session with the DMP.
namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public interface IDMPSession
    {
        string DatasetId { get; set; }
    }

    public class DMPSession : IDMPSession
    {
        public string DatasetId { get; set; }
    }
}
