// Stand-in for the DMP (Athena data management platform) client library: the DMP service.
namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public interface IDMPService
    {
        IPreparationRun PreparationRun { get; }
    }
}
