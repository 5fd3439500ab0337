// Stand-in for the SciencesAppsShared activities library: publishes announced recipe results as an event.
using System;

namespace Applications.SciencesAppsShared.Activities
{
    public class RecipeResultsDataExchangeService<T> : IRecipeResultsDataExchangeService<T>
    {
        public event Action<T, string> RecipeResultsAvailable;

        public void NotifyRecipeResultsAvailable(T results, string recipeName) => RecipeResultsAvailable?.Invoke(results, recipeName);
    }
}
