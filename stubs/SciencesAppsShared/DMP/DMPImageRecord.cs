// Stand-in for the DMP (Athena data management platform) server: an image the DMP received in a preparation run.
using System.Collections.Generic;

namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public class DMPImageRecord
    {
        public string ActivityId { get; set; }
        public string FileId { get; set; }
        public string ParentActivityId { get; set; }
        public string CameraId { get; set; }
        public string StepType { get; set; }
        public string SourceAbsolutePath { get; set; }
        public string TargetRelativePath { get; set; }
        public IList<FoilHoleMetaData> FoilHoleMetaData { get; set; }
    }
}
