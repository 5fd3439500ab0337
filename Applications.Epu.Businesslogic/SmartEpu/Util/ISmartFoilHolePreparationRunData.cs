/*
 * Declares the data of one smart foil hole preparation run: its DMP session, the run, data set,
 * camera and atlas ids, the grid square image paths and the foil hole metadata.
 */
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using System.Collections.Generic;

namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    public interface ISmartFoilHolePreparationRunData
    {
        /// <summary>
        /// Get-only here, so code that holds only the interface cannot swap the session.
        /// </summary>
        IDMPSession DMPSession { get; }
        string PreparationRunId { get; set; }
        string DataSetId { get; set; }
        string CameraId { get; set; }
        string AtlasFileId { get; set; }
        string AtlasActivityId { get; set; }
        string GridSquareSourceAbsolutePath { get; set; }
        string GridSquareTargetRelativePath { get; set; }
        IList<FoilHoleMetaData> FoilHoleMetaDataList { get; set; }
    }
}
