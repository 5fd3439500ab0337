// Stand-in for the DMP (Athena data management platform) service: an in-memory server that records preparation runs
// with their atlas and grid square images and metadata, and hands out new ids.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public class DMPService : IDMPService, IPreparationRun
    {
        private int lastId;

        public IPreparationRun PreparationRun => this;

        public ConcurrentDictionary<string, PreparationRunRecord> Runs { get; } = new ConcurrentDictionary<string, PreparationRunRecord>();

        public Task<(string preparationRunId, string datasetId)> StartPreparationRunAsync(IDMPSession dmpSession, string application, string sessionId, IEnumerable<string> allowedStepTypeNames, string screeningType)
        {
            var run = new PreparationRunRecord
            {
                Id = NewId("run"),
                DataSetId = NewId("dataset"),
                Application = application,
                SessionId = sessionId,
                AllowedStepTypeNames = allowedStepTypeNames.ToList()
            };
            Runs[run.Id] = run;
            return Task.FromResult((run.Id, run.DataSetId));
        }

        public Task<(string activityId, string fileId)> RegisterAtlasImageAsync(string preparationRunId, string cameraId, string dataSetId, string stepType)
        {
            var image = new DMPImageRecord { ActivityId = NewId("activity"), FileId = NewId("file"), CameraId = cameraId, StepType = stepType };
            Run(preparationRunId, dataSetId).AtlasImages.Add(image);
            return Task.FromResult((image.ActivityId, image.FileId));
        }

        public Task AddGridSquareImageAsync(string preparationRunId, string cameraId, string atlasActivityId, string stepType, string sourceAbsolutePath, string targetRelativePath, IList<FoilHoleMetaData> foilHoleMetaData)
        {
            Run(preparationRunId, null).GridSquareImages.Add(new DMPImageRecord
            {
                ActivityId = NewId("activity"),
                FileId = NewId("file"),
                ParentActivityId = atlasActivityId,
                CameraId = cameraId,
                StepType = stepType,
                SourceAbsolutePath = sourceAbsolutePath,
                TargetRelativePath = targetRelativePath,
                FoilHoleMetaData = foilHoleMetaData
            });
            return Task.CompletedTask;
        }

        public Task StopPreparationRunAsync(IDMPSession dmpSession, string preparationRunId, string dataSetId)
        {
            Run(preparationRunId, dataSetId).StopCount++;
            return Task.CompletedTask;
        }

        private PreparationRunRecord Run(string preparationRunId, string dataSetId)
        {
            if (!Runs.TryGetValue(preparationRunId ?? string.Empty, out PreparationRunRecord run) || (dataSetId != null && dataSetId != run.DataSetId))
            {
                throw new InvalidOperationException($"No preparation run '{preparationRunId}' with data set '{dataSetId}'.");
            }

            return run;
        }

        private string NewId(string kind) => $"{kind}-{Interlocked.Increment(ref lastId)}";
    }
}
