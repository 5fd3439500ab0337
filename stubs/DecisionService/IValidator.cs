// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): checks a decision.
namespace Applications.SciencesAppsShared.DecisionService.Validation
{
    public interface IValidator
    {
    }
}
