// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): an area registered
// with the Decision Service.
using global::DecisionService.Data.Enums;

namespace Applications.SciencesAppsShared.DecisionService.Connection
{
    public class DecisionArea
    {
        public int Id { get; set; }
        public AreaType AreaType { get; set; }
    }
}
