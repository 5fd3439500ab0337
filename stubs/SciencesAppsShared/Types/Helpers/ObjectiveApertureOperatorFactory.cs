// Stand-in for the SciencesAppsShared type helpers: creates operators of the demo microscope's objective aperture.
namespace Applications.SciencesAppsShared.Types.Helpers
{
    public class ObjectiveApertureOperatorFactory : IObjectiveApertureOperatorFactory
    {
        public IObjectiveApertureOperator Create() => new ObjectiveApertureOperator();
    }
}
