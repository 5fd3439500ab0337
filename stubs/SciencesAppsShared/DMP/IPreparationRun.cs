// Stand-in for the DMP (Athena data management platform) client library: a preparation run, in which the program hands
// the DMP the atlas and grid square images of a screening.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public interface IPreparationRun
    {
        Task<(string preparationRunId, string datasetId)> StartPreparationRunAsync(IDMPSession dmpSession, string application, string sessionId, IEnumerable<string> allowedStepTypeNames, string screeningType);
        Task<(string activityId, string fileId)> RegisterAtlasImageAsync(string preparationRunId, string cameraId, string dataSetId, string stepType);
        Task AddGridSquareImageAsync(string preparationRunId, string cameraId, string atlasActivityId, string stepType, string sourceAbsolutePath, string targetRelativePath, IList<FoilHoleMetaData> foilHoleMetaData);
        Task StopPreparationRunAsync(IDMPSession dmpSession, string preparationRunId, string dataSetId);
    }
}
