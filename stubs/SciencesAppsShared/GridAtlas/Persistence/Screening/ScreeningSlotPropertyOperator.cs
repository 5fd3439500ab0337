// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the atlas acquisition status of each slot, set by the caller ("Idle" when not set).
using System.Collections.Generic;
using Applications.SciencesAppsShared.GridAtlas.Datamodel.Screening;

namespace Applications.SciencesAppsShared.GridAtlas.Persistence.Screening
{
    public class ScreeningSlotPropertyOperator : IScreeningSlotPropertyOperator
    {
        private readonly Dictionary<int, string> statuses = new Dictionary<int, string>();

        public void SetAtlasAcquisitionStatus(int slot, string status) => statuses[slot] = status;

        public string GetAtlasAcquisitionStatus(int slot) =>
            statuses.TryGetValue(slot, out var status) ? status : AtlasAcquisitionStatus.Idle.ToString();
    }
}
