// Stand-in for the SciencesAppsShared type helpers: creates operators of the microscope's objective aperture.
namespace Applications.SciencesAppsShared.Types.Helpers
{
    public interface IObjectiveApertureOperatorFactory
    {
        IObjectiveApertureOperator Create();
    }
}
