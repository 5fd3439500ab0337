// Stand-in for the SciencesAppsShared activities library: where activities announce their recipe results.
namespace Applications.SciencesAppsShared.Activities
{
    public interface IRecipeResultsDataExchangeService<T>
    {
        void NotifyRecipeResultsAvailable(T results, string recipeName);
    }
}
