/*
 * Plain holder for the preparation run data, with no checks on any value; every property starts
 * null until it is set.
 */
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using System.Collections.Generic;

namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    public class SmartFoilHolePreparationRunData : ISmartFoilHolePreparationRunData
    {
        /// <summary>
        /// Settable here although the interface exposes only a getter, so only code holding the
        /// concrete type can replace the session.
        /// </summary>
        public IDMPSession DMPSession { get; set; }
        public string PreparationRunId { get; set; }
        public string DataSetId { get; set; }
        public string CameraId { get; set; }
        public string AtlasFileId { get; set; }
        public string AtlasActivityId { get; set; }
        public string GridSquareSourceAbsolutePath { get; set; }
        public string GridSquareTargetRelativePath { get; set; }
        public IList<FoilHoleMetaData> FoilHoleMetaDataList { get; set; }
    }
}
