// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): an object a validator checks.
namespace Applications.SciencesAppsShared.DecisionService.Validation
{
    public interface IValidatable
    {
    }
}
