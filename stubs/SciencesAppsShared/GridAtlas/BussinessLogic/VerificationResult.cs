// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): whether an atlas may be overwritten, and why not.
namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic
{
    public class VerificationResult
    {
        public bool Verified { get; set; }

        public string AtlasId { get; set; }

        public AtlasUsageStatus UsageStatus { get; set; }

        public string Description { get; set; }
    }
}
