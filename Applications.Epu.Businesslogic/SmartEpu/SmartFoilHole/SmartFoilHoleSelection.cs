/*
 * Takes one grid square through smart foil-hole selection. Initialize clears the old
 * recommendations, starts a DMP preparation run and registers the square as an area with the
 * decision service. Each step then returns this same object as the next step's interface:
 * RegisterAtlasImage, PrepareGridSquareData, RegisterGridSquare, FinalizePreparationRun,
 * RequestFoilHoles. The steps share SmartFoilHolePreparationRunData, and each fills in values
 * later steps read, so they must be awaited in that order. UpdateSelectedFoilHoles writes the
 * decision onto the target locations and sets the flags read by NoFoilHoleSelected and
 * IsSmartFilterTimedOut.
 */
using Applications.Epu.Businesslogic.Constants;
using Applications.Epu.Businesslogic.Decisions.Decision;
using Applications.Epu.Businesslogic.Decisions.DecisionProviders;
using Applications.Epu.Businesslogic.SmartEpu.Util;
using Applications.Epu.Datamodel;
using Applications.Epu.Persistence;
using Applications.SciencesAppsShared.DecisionService.Connection;
using Applications.SciencesAppsShared.DecisionService.Decisions;
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using Rendario.Applications.Common.Logging;
using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.SharedObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TemApp.Core.Utilities.Extensions;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    /// <summary>
    /// One instance implements every step interface, so the chain always hands back the same object
    /// and its state. A new Initialize call replaces the grid square and the run data.
    /// </summary>
    public class SmartFoilHoleSelection : ISmartFoilHoleSelection, IRegisterAtlasImage, IPrepareGridSquareData, IRegisterGridSquareData, IFinalizePreparation, IRequestFoilHoles, IHandleFoilHoleSelection
    {
        /// <summary>
        /// Passed as the second argument of StartPreparationRunAsync.
        /// </summary>
        private const string Epu = "Epu";

        private static ILogMessage Log { get; } = new LogMessage($"{nameof(SmartFoilHoleSelection)}", typeof(SmartFoilHoleSelection));

        private IDecisionServiceConnectionSink DecisionServiceConnectionSink { get; }
        private ISmartFoilHoleMetaDataCreator MetaDataCreator { get; }
        private IDMPService DMPService { get; }
        private IEpuDataService EpuDataService { get; }
        /// <summary>
        /// Read from the current session on each access, so it throws NullReferenceException
        /// whenever EpuDataService.CurrentSession is null.
        /// </summary>
        private int SessionId { get => this.EpuDataService.CurrentSession.Id; }
        private IGridSquare CurrentGridSquare { get; set; }
        /// <summary>
        /// Created anew by Initialize and read or written by every later step. Calling a step
        /// before Initialize dereferences null.
        /// </summary>
        private ISmartFoilHolePreparationRunData SmartFoilHolePreparationRunData { get; set; }
        private IDecisionProvider DecisionProvider { get; }
        /// <summary>
        /// Set false once a run has started and true once it has been stopped. This lets
        /// FinalizePreparationRun stop each run at most once.
        /// </summary>
        private bool PreparationRunFinalized { get; set; }
        /// <summary>
        /// Set when a decision arrived but selects no hole on the current grid square.
        /// </summary>
        private bool FalseFoilHoleSelection { get; set; }
        /// <summary>
        /// Set when the decision string received is null or empty.
        /// </summary>
        private bool TimeoutTriggered { get; set; }

        public SmartFoilHoleSelection(
            IEpuDataService epuDataService,
            IDMPService dmpService,
            ISmartFoilHoleMetaDataCreator metaDataCreator,
            IDecisionProvider decisionProvider,
            IDecisionServiceConnectionSink decisionServiceConnectionSinkSwitch)
        {
            this.EpuDataService = epuDataService.ThrowWhenNull(nameof(this.EpuDataService));
            this.DMPService = dmpService.ThrowWhenNull(nameof(this.DMPService));
            this.MetaDataCreator = metaDataCreator.ThrowWhenNull(nameof(this.MetaDataCreator));
            this.DecisionProvider = decisionProvider.ThrowWhenNull(nameof(this.DecisionProvider));
            this.DecisionServiceConnectionSink = decisionServiceConnectionSinkSwitch.ThrowWhenNull(nameof(decisionServiceConnectionSinkSwitch));
        }

        public async Task<IRegisterAtlasImage> Initialize(IGridSquare gridSquare)
        {
            this.CurrentGridSquare = gridSquare;
            // Fresh run data drops the ids of any earlier grid square; only the DMP session is
            // filled in at this point.
            this.SmartFoilHolePreparationRunData = new SmartFoilHolePreparationRunData
            {
                DMPSession = this.EpuDataService.CurrentSession.DMPSession,
            };

            Log.Developer1.Information($"Clear existing recommended selection...");
            // Every hole's recommendation is reset to null inside one Transaction call. Holes then
            // count as undecided until UpdateSelectedFoilHoles writes true or false.
            gridSquare.Transaction(() =>
            {
                foreach (ITargetLocation hole in gridSquare.TargetLocations)
                {
                    hole.IsRecommendedSelection = null;
                }
            });

            Log.Developer1.Information($"Starting preparation run...");
            (string preparationRunId, string datasetId) = await this.DMPService.PreparationRun
                .StartPreparationRunAsync(this.SmartFoilHolePreparationRunData.DMPSession, Epu, $"{this.SessionId}", Constants.Constants.AllowedScreeningStepTypeNames, "spa.epu.screening");
            // Reached only after the start call returns. If StartPreparationRunAsync throws,
            // PreparationRunId stays null in the new run data, so FinalizePreparationRun returns
            // without stopping anything.
            this.PreparationRunFinalized = false;
            this.SmartFoilHolePreparationRunData.PreparationRunId = preparationRunId;
            this.SmartFoilHolePreparationRunData.DataSetId = datasetId;

            // The session, with its name and converted grid type, is announced to the decision
            // service before the area is looked up.
            await this.DecisionServiceConnectionSink.NotifySessionCreatedAsync(
                this.SessionId,
                this.EpuDataService.CurrentSession.Name,
                EpuToDecisionServiceModelConvertor.Convert(this.EpuDataService.CurrentSession.CurrentSample.GridType));

            var area = await this.DecisionServiceConnectionSink.GetAreaAsync(this.SessionId, this.CurrentGridSquare.Id);
            // A null area makes area?.Id null, which never equals an int id, so a missing or
            // different area is registered as a new GridSquare area. An existing area instead has
            // its earlier FoilHole decision deleted before a new one is requested.
            if (area?.Id != this.CurrentGridSquare.Id)
            {
                await this.DecisionServiceConnectionSink.RegisterAreaAsync(this.SessionId, this.CurrentGridSquare.Id, DecisionService.Data.Enums.AreaType.GridSquare);
            }
            else
            {
                await this.DecisionServiceConnectionSink.DeleteMatchingDecision(this.SessionId, this.CurrentGridSquare.Id, DecisionService.Data.Enums.DecisionType.FoilHole);
            }

            // Returned as IRegisterAtlasImage to continue the chain.
            return this;
        }

        /// <summary>
        /// Same as FinalizePreparationRun, so it does nothing when no run id is set or the run is
        /// already stopped.
        /// </summary>
        public Task FinalizeFoilHoleSelection() => this.FinalizePreparationRun();

        public bool NoFoilHoleSelected() => this.FalseFoilHoleSelection;

        public bool IsSmartFilterTimedOut() => this.TimeoutTriggered;

        public async Task<IPrepareGridSquareData> RegisterAtlasImage()
        {
            // The camera name comes from the EpuSessionSettings microscope settings and is passed
            // again in RegisterGridSquare.
            this.SmartFoilHolePreparationRunData.CameraId = this.EpuDataService.CurrentSession.CurrentSample.GetMicroscopeSettings(ExperimentSettingsId.EpuSessionSettings).Acquisition.Camera.Name;

            Log.Developer1.Information($"Registering atlas image...");
            (string atlasActivityId, string atlasFileId) = await this.DMPService.PreparationRun.RegisterAtlasImageAsync(
                this.SmartFoilHolePreparationRunData.PreparationRunId,
                this.SmartFoilHolePreparationRunData.CameraId,
                this.SmartFoilHolePreparationRunData.DataSetId,
                "spa.atlas");

            // Both ids are kept for RegisterGridSquare, which passes the atlas activity id to
            // AddGridSquareImageAsync.
            this.SmartFoilHolePreparationRunData.AtlasFileId = atlasFileId;
            this.SmartFoilHolePreparationRunData.AtlasActivityId = atlasActivityId;

            return this;
        }

        public async Task<IRegisterGridSquareData> PrepareGridSquareData()
        {
            // The storage root is paired with the grid-square image path. The absolute path is
            // stored as the source, and the RelativePath computed from the pair is stored as the
            // target.
            var imageFileInfo = new ImageFileInfo
            {
                RootStoragePath = this.EpuDataService.CurrentSession.CurrentStorageFolder.Path,
                FullFilePath = this.CurrentGridSquare.GridSquareImagePath
            };

            this.SmartFoilHolePreparationRunData.GridSquareSourceAbsolutePath = imageFileInfo.FullFilePath;
            this.SmartFoilHolePreparationRunData.GridSquareTargetRelativePath = imageFileInfo.RelativePath;

            Log.Developer1.Information($"Creating foil hole metadata...");

            // Metadata creation runs through Task.Run. Awaiting it guarantees that
            // FoilHoleMetaDataList is filled before this step returns and RegisterGridSquare sends
            // it.
            await Task.Run(() =>
            {
                this.CreateFoilHoleMetadata();
            });

            return this;
        }

        public async Task<IFinalizePreparation> RegisterGridSquare()
        {
            Log.Developer1.Information($"Registering image of grid square with id: {this.CurrentGridSquare.Id} and session id: {this.SessionId}");
            // Every argument was stored by an earlier step, so the chain order decides which
            // values are sent.
            await this.DMPService.PreparationRun.AddGridSquareImageAsync(
                this.SmartFoilHolePreparationRunData.PreparationRunId,
                this.SmartFoilHolePreparationRunData.CameraId,
                this.SmartFoilHolePreparationRunData.AtlasActivityId,
                "spa.gridsquare",
                this.SmartFoilHolePreparationRunData.GridSquareSourceAbsolutePath,
                this.SmartFoilHolePreparationRunData.GridSquareTargetRelativePath,
                this.SmartFoilHolePreparationRunData.FoilHoleMetaDataList);

            return this;
        }

        public async Task<IRequestFoilHoles> FinalizePreparationRun()
        {
            // Returns early when no run id is set or the run was already stopped. Repeated calls,
            // including those through FinalizeFoilHoleSelection, therefore stop a run once.
            if (string.IsNullOrEmpty(this.SmartFoilHolePreparationRunData.PreparationRunId) || this.PreparationRunFinalized)
            {
                return this;
            }

            Log.Developer1.Information($"Stopping preparation run...");
            await this.DMPService.PreparationRun.StopPreparationRunAsync(
                this.SmartFoilHolePreparationRunData.DMPSession,
                this.SmartFoilHolePreparationRunData.PreparationRunId,
                this.SmartFoilHolePreparationRunData.DataSetId);

            // Set only after StopPreparationRunAsync completes; if that call throws, the flag
            // stays false and a later call tries again.
            this.PreparationRunFinalized = true;
            return this;
        }

        public async Task<(IHandleFoilHoleSelection handleSelection, string selectedFoilHoles)> RequestFoilHoles()
        {
            Log.Developer1.Information($"Requesting foil hole decision for grid square with id: {this.CurrentGridSquare.Id} and session id: {this.SessionId}");

            // The decision is fetched through Task.Run for the current session and grid-square id.
            IFoilHoleDecision foilHoleDecision = await Task.Run(() => this.DecisionProvider.GetFoilHoleDecision(this.SessionId, this.CurrentGridSquare.Id));

            // The raw string is logged as received. UpdateSelectedFoilHoles treats a null or empty
            // value as a timeout.
            Log.Developer1.Information("Received foil hole decision: " + (foilHoleDecision.SelectedFoilHoles));

            // The string is returned unparsed; the caller passes it back through the returned
            // IHandleFoilHoleSelection.
            return (this, foilHoleDecision.SelectedFoilHoles);
        }

        public void UpdateSelectedFoilHoles(string selectedFoilHoles)
        {
            // Both flags are cleared first so that each call reports only its own outcome.
            this.TimeoutTriggered = false;
            this.FalseFoilHoleSelection = false;

            // Null or empty input counts as a timeout: TimeoutTriggered is set, and the holes keep
            // the null recommendation set by Initialize.
            if (string.IsNullOrEmpty(selectedFoilHoles))
            {
                Log.Developer1.Information($"Received no FoilHoles from DecisionService, skipping updating of selected holes.");
                this.TimeoutTriggered = true;
                return;
            }

            // The string is parsed as a JSON array of FoilHoleSelectionDecisionValue. ToDictionary
            // keys on AreaId, so a duplicate AreaId throws ArgumentException.
            FoilHoleSelectionDecisionValue[] decisionResult = JsonConvert.DeserializeObject<FoilHoleSelectionDecisionValue[]>(selectedFoilHoles);
            var smartFoilHoleDecisionResult = decisionResult.ToDictionary(x => x.AreaId, x => x.Result);

            // Holes are indexed by id so that decision results can be matched to them; duplicate
            // hole ids would also throw here.
            Dictionary<int, ITargetLocation> gridSquareTargetLocations = this.CurrentGridSquare.TargetLocations.ToDictionary(x => x.Id, x => x);

            // Continues only if at least one true result matches a hole on this grid square.
            // Example: results {5: true, 9: false} with holes 7 and 9 match nothing true, so
            // FalseFoilHoleSelection is set and no hole changes.
            if (!smartFoilHoleDecisionResult.Any(x => x.Value && gridSquareTargetLocations.ContainsKey(x.Key)))
            {
                Log.Developer1.Information($"Decision service doesn't select any hole in the current grid square");
                this.FalseFoilHoleSelection = true;
                return;
            }

            this.CurrentGridSquare.Transaction(() =>
            {
                foreach (KeyValuePair<int, ITargetLocation> holesOnGridSquare in gridSquareTargetLocations)
                {
                    // Holes missing from the decision become false rather than staying null.
                    // Example: decision {7: true} on holes 7 and 8 sets hole 7 true and hole 8
                    // false.
                    holesOnGridSquare.Value.IsRecommendedSelection = smartFoilHoleDecisionResult.ContainsKey(holesOnGridSquare.Key) && smartFoilHoleDecisionResult[holesOnGridSquare.Key];
                }
            });

            // Set only on this path, after the recommendations have been written.
            this.CurrentGridSquare.IsSmartHoleSelectionDecisionKnown = true;
            Log.Developer1.Information($"Received {smartFoilHoleDecisionResult.Count} FoilHoles from DecisionService.");
            // The selected count covers all results, including ids not on this grid square, while
            // the total counts only this square's holes.
            Log.Developer1.Information($"Selected {smartFoilHoleDecisionResult.Select(x => x.Value).Count(y => y)} out of {CurrentGridSquare.TargetLocations.Count()} holes");
        }

        /// <summary>
        /// Session name, session id as text and hole spacing are read with null-conditional access,
        /// so a missing session, sample or filter settings passes null instead of throwing.
        /// </summary>
        private void CreateFoilHoleMetadata()
        {
            this.SmartFoilHolePreparationRunData.FoilHoleMetaDataList = this.MetaDataCreator.CreateGridSquareMetaData(
                this.EpuDataService?.CurrentSession?.Name,
                this.EpuDataService?.CurrentSession?.Id.ToString(),
                this.EpuDataService?.CurrentSession?.CurrentSample?.FilterHolesSettings?.HoleSpacing,
                this.CurrentGridSquare);
        }
    }
}
