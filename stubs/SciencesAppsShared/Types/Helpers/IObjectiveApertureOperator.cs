// Stand-in for the SciencesAppsShared type helpers: inserts or retracts the microscope's objective aperture.
namespace Applications.SciencesAppsShared.Types.Helpers
{
    public interface IObjectiveApertureOperator
    {
        void IgnoreDisabledCheck();
        void RetractObjectiveAperture();
        void InsertObjectiveAperture(string apertureName);
    }
}
