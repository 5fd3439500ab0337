// Stand-in for the DMP (Athena data management platform) server: what the DMP keeps of a preparation run.
using System.Collections.Generic;

namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public class PreparationRunRecord
    {
        public string Id { get; set; }
        public string DataSetId { get; set; }
        public string Application { get; set; }
        public string SessionId { get; set; }
        public List<string> AllowedStepTypeNames { get; set; }
        public int StopCount { get; set; }
        public List<DMPImageRecord> AtlasImages { get; } = new List<DMPImageRecord>();
        public List<DMPImageRecord> GridSquareImages { get; } = new List<DMPImageRecord>();
    }
}
