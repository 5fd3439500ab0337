/*
 * Decides which atlas the current EPU sample uses and rebuilds the sample's grid squares from that
 * atlas's nodes. GetUpdatedAtlasForEpu is the main entry point. If the sample already holds an
 * atlas id, it goes through UpdateEpuAtlas and PerformEpuAtlasUpdate; otherwise it goes through
 * AssignAtlasToEpu. It then applies alignment and refreshes the autoloader description. The
 * private steps share the current session's sample AtlasId, AutoloaderSlot, AutoloaderDescription
 * and grid squares, and compare them with the import service's current atlas, slot number and
 * atlas id. The remaining public members report slot acquisition statuses and decide whether the
 * sample's atlas may be overwritten.
 */
#nullable enable
namespace Applications.Epu.UseCases.Implementation
{
    using Applications.Epu.Datamodel;
    using Applications.SciencesAppsShared.GridAtlas.BussinessLogic;
    using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
    using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces;
    using Applications.SciencesAppsShared.GridAtlas.Datamodel;
    using Applications.SciencesAppsShared.GridAtlas.Datamodel.Screening;
    using Applications.SciencesAppsShared.GridAtlas.Persistence.Screening;
    using Rendario.Applications.Common.Types;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class EpuSessionAtlasManager : IEpuSessionAtlasManager
    {
        private readonly IEpuDataService epuDataService;
        private readonly IAtlasImportService atlasImportService;
        private readonly IScreeningSlotPropertyOperator screeningSlotPropertyOperator;

        private IEpuAtlasAlignmentAgent AtlasAlignmentAgent { get; }

        public IEpuPermissionHelper EpuPermissionHelper { get; }

        public EpuSessionAtlasManager(
            IEpuDataService epuDataService,
            IAtlasImportService atlasImportService,
            IEpuAtlasAlignmentAgent atlasAlignmentAgent,
            IEpuPermissionHelper epuPermissionHelper,
            IScreeningSlotPropertyOperator screeningSlotPropertyOperator)
        {
            this.AtlasAlignmentAgent = atlasAlignmentAgent ?? throw new System.ArgumentNullException(nameof(atlasAlignmentAgent));
            this.EpuPermissionHelper = epuPermissionHelper ?? throw new System.ArgumentNullException(nameof(epuPermissionHelper));
            this.epuDataService = epuDataService;
            this.atlasImportService = atlasImportService;
            this.screeningSlotPropertyOperator = screeningSlotPropertyOperator;
        }

        /// <summary>
        /// Any exception is reported through onProgress as an error and turned into a null result.
        /// Both branches can also return null without throwing, and that null is still passed to
        /// the alignment agent.
        /// </summary>
        public IAtlas? GetUpdatedAtlasForEpu(ProgressAction onProgress)
        {
            try
            {
                var currentAtlas = this.EpuSampleHasAnAtlasAssigned()
                    ? this.UpdateEpuAtlas(onProgress)
                    : this.AssignAtlasToEpu(onProgress);

                // Wait blocks until alignment has finished, so the caller gets the atlas after
                // alignment; a failing alignment task throws here and lands in the catch below.
                this.AtlasAlignmentAgent.Apply(currentAtlas, this.epuDataService.CurrentSession?.CurrentSample, onProgress).Wait();
                this.UpdateAutoLoaderDescriptionForEpuSessionAtlas();

                return currentAtlas;
            }
            catch (Exception exc)
            {
                onProgress.Invoke(ProgressData.ErrorMessage("Could not import Atlas: " + exc.Message));
                return null;
            }
        }

        public IReadOnlyCollection<int> GetSlotsContainingAtlasData() => this.atlasImportService.GetSlotsContainingAtlasData();

        /// <summary>
        /// Compares each slot's status string with the name of the Idle value, so a status that
        /// only differs in case does not count as idle. Example: slots {1, 2, 3} with slot 2
        /// reporting "Idle" give {1, 3}.
        /// </summary>
        public IReadOnlyCollection<int> GetNonIdleSlotsContainingAtlasData()
        {
            return this.GetSlotsContainingAtlasData()
                .Where(x => !this.screeningSlotPropertyOperator.GetAtlasAcquisitionStatus(x).Equals(AtlasAcquisitionStatus.Idle.ToString()))
                .ToArray();
        }

        public Dictionary<IAutoloaderCassetteSlot, string> GetAllSlots()
        {
            // Slots are the dictionary keys, so two entries that compare equal make ToDictionary
            // throw.
            return this.atlasImportService.GetAllSlots()
                .Select(slot => (slot, status: this.screeningSlotPropertyOperator.GetAtlasAcquisitionStatus(slot.SlotNumber)))
                .ToDictionary(x => x.slot, x => x.status);
        }

        /// <summary>
        /// Replaces the sample's atlas with the given slot's atlas, without the queue and slot
        /// checks that AssignAtlasToEpu makes. The description comes straight from the slot, and
        /// every existing grid square is replaced.
        /// </summary>
        public void AssignAtlasToCurrentEpuSession(int slotId)
        {
            var (atlas, atlasId) = this.atlasImportService.GetAtlasAndId(slotId);

            this.epuDataService.CurrentSession.CurrentSample.AtlasId = atlasId;
            this.epuDataService.CurrentSession.AutoloaderSlot = slotId;
            this.epuDataService.CurrentSession.AutoloaderDescription = this.atlasImportService.GetSampleName(slotId);

            this.CopyGridSquaresFromCurrentAtlasToEpuSample(atlas);
        }

        /// <summary>
        /// The result is Available when the atlas id is empty, or when a single-grid sample has no
        /// imaged or non-pending squares, or when the multigrid atlas id differs from
        /// atlasSessionPath (case-sensitive). Example: multigrid, id "A", path "A" gives Verified
        /// false with UsedInMultiGridSession.
        /// </summary>
        public VerificationResult CanAtlasBeOverwritten(int slotId, string atlasSessionPath)
        {
            var isMultiGrid = this.EpuPermissionHelper.IsMultiGridInUse();
            // In multigrid the id is looked up per slot; otherwise it is the current sample's id,
            // and a missing session or sample yields null.
            var atlasId = isMultiGrid
                ? this.EpuPermissionHelper.GetAtlasIdUsedOnMultiGridSession(slotId)
                : this.epuDataService?.CurrentSession?.CurrentSample?.AtlasId;

            var verificationResult = new VerificationResult
            {
                Verified = true,
                AtlasId = atlasId ?? string.Empty,
                UsageStatus = AtlasUsageStatus.Available,
            };

            if (string.IsNullOrEmpty(atlasId) ||
                (!isMultiGrid && this.AllowAtlasUpdatesForSingleSession()) ||
                (isMultiGrid && !string.Equals(atlasId, atlasSessionPath)))
            {
                return verificationResult;
            }

            verificationResult.Verified = false;
            verificationResult.Description = "EPU uses the current atlas, which has processed data";
            verificationResult.UsageStatus = isMultiGrid
                ? AtlasUsageStatus.UsedInMultiGridSession
                : AtlasUsageStatus.UsedInEpuSession;

            return verificationResult;
        }

        private IAtlas? AssignAtlasToEpu(ProgressAction onProgress)
        {
            var moduleStatus = this.AtlasModuleHasAnAtlas();
            if (!moduleStatus.Succeeded)
            {
                onProgress.Invoke(ProgressData.ErrorMessage(moduleStatus.Message));
                return null;
            }
            
            // A queued session may not take an atlas whose slot number is -1; the error text calls
            // this the 'Single Atlas' slot.
            if (this.EpuPermissionHelper.IsCurrentEpuSessionInQueue())
            {
                var (_, slotId) = this.atlasImportService.CurrentAtlas;
                if (slotId.Equals(-1))
                {
                    onProgress.Invoke(ProgressData.ErrorMessage("EPU could not import Atlas. 'Single Atlas' slot can not be used in MultiGrid session."));
                    return null;
                }
            }

            // AtlasId and AutoloaderSlot must be set first, because the description refresh reads
            // AutoloaderSlot and GetCurrentEpuAtlas reads AtlasId.
            this.epuDataService.CurrentSession.CurrentSample.AtlasId = this.atlasImportService.AtlasId;
            this.epuDataService.CurrentSession.AutoloaderSlot = this.atlasImportService.CurrentAtlas.slotNumber;
            this.UpdateAutoLoaderDescriptionForEpuSessionAtlas();
            this.CopyGridSquaresFromCurrentAtlasToEpuSample(this.atlasImportService.CurrentAtlas.atlas);

            return this.GetCurrentEpuAtlas();
        }

        private bool EpuSampleHasAnAtlasAssigned()
        {
            return !string.IsNullOrEmpty(this.epuDataService.CurrentSession.CurrentSample.AtlasId);
        }

        private Result AtlasModuleHasAnAtlas()
        {
            return this.atlasImportService.IsAtlasPresent;
        }

        private Result CanUpdateEpuAtlas()
        {
            return this.atlasImportService.CanUpdateAtlas;
        }

        private bool IsNewerAtlasAvailable()
        {
            // A newer atlas counts only when the module has one and its id differs from the
            // sample's, ignoring case.
            return this.AtlasModuleHasAnAtlas().Succeeded && this.LastAcquiredAtlasDifferentFromEpu();
        }

        private bool LastAcquiredAtlasDifferentFromEpu()
        {
            return !string.Equals(
                this.epuDataService.CurrentSession.CurrentSample.AtlasId,
                this.atlasImportService.AtlasId,
                StringComparison.OrdinalIgnoreCase);
        }

        private IAtlas? UpdateEpuAtlas(ProgressAction onProgress)
        {
            var atlas = this.GetCurrentEpuAtlas();
            
            // The sample names an atlas id that the import service no longer resolves, so the
            // session cannot go on.
            if (atlas == null)
            {
                onProgress.Invoke(ProgressData.ErrorMessage("Atlas referred by EPU appears to be deleted. Cannot continue with EPU session."));
                return null;
            }

            // In multigrid the stored atlas is returned as is, without refreshing the description
            // or checking for newer data.
            if (this.EpuPermissionHelper.IsMultiGridInUse())
            {
                return atlas;
            }

            this.UpdateAutoLoaderDescriptionForEpuSessionAtlas();

            if (!this.CanUpdateEpuAtlas().Succeeded)
            {
                return atlas;
            }

            return this.PerformEpuAtlasUpdate(onProgress);
        }

        private IAtlas? PerformEpuAtlasUpdate(ProgressAction onProgress)
        {
            var (atlas, slotId) = this.atlasImportService.CurrentAtlas;
            var newerAtlasAvailable = this.IsNewerAtlasAvailable();
            var currentAtlasUpdated = this.WasCurrentAtlasUpdated(atlas);
            
            // Both checks have already been evaluated, so the non-short-circuit operator only
            // combines their results. Updates are refused when the sample already has data; the
            // notice is shown only for sessions that are not queued. They are also refused when
            // the session is queued and the slot is -1.
            if (newerAtlasAvailable | currentAtlasUpdated)
            {
                var allowEpuSessionAtlasUpdate = this.AllowAtlasUpdatesForSingleSession();
                if (!allowEpuSessionAtlasUpdate)
                {
                    if (!this.EpuPermissionHelper.IsCurrentEpuSessionInQueue())
                    {
                        onProgress.Invoke(ProgressData.Notification("A newer Atlas was detected, but was not imported because the EPU session already contains data. To use the new Atlas, please create a new EPU session."));
                    }

                    return this.GetCurrentEpuAtlas();
                }

                if (this.EpuPermissionHelper.IsCurrentEpuSessionInQueue() &&
                    slotId.Equals(-1))
                {
                    onProgress.Invoke(ProgressData.Notification("A newer Atlas was detected, but was not imported because slot details of cartridge on stage is unknown."));
                    return this.GetCurrentEpuAtlas();
                }
            }

            // A different atlas id takes priority: the id, slot and squares all change. If only
            // new nodes appeared, only the squares are rebuilt. Example: same id plus one extra
            // node means the squares are recopied and the id is kept.
            if (newerAtlasAvailable)
            {
                this.epuDataService.CurrentSession.CurrentSample.AtlasId = this.atlasImportService.AtlasId;
                this.epuDataService.CurrentSession.AutoloaderSlot = slotId;
                this.CopyGridSquaresFromCurrentAtlasToEpuSample(atlas);
                onProgress.Invoke(ProgressData.Notification("A new Atlas session was created. It has been imported into the current EPU session."));
            }
            else if (currentAtlasUpdated)
            {
                this.CopyGridSquaresFromCurrentAtlasToEpuSample(atlas);
                onProgress.Invoke(ProgressData.Notification("A new Atlas was acquired. The EPU session has been updated with the current Atlas."));
            }

            return this.GetCurrentEpuAtlas();
        }

        public IAtlas? GetCurrentEpuAtlas()
        {
            var atlasId = this.epuDataService.CurrentSession?.CurrentSample?.AtlasId;
            return this.atlasImportService.GetCurrentEpuAtlas(atlasId);
        }

        private bool AllowAtlasUpdatesForSingleSession()
        {
            // Returns true only when no square has an image and every square is Pending; an empty
            // sample returns true.
            var gridSquaresInCurrentEpuSample = this.epuDataService.CurrentSession.CurrentSample.GridSquares.ToList();
            bool hasImage = gridSquaresInCurrentEpuSample.Any(g => g.HasImage);
            bool inProgressOrAcquired = gridSquaresInCurrentEpuSample.Any(g => g.State != ManagedObjectState.Pending);

            return !hasImage && !inProgressOrAcquired;          
        }

        private bool WasCurrentAtlasUpdated(IAtlas atlasFromAtlasModule)
        {
            // A sample without grid squares always counts as updated, so its squares get filled
            // from the atlas.
            if (!this.epuDataService.CurrentSession.CurrentSample.GridSquares.Any())
            {
                return true;
            }

            var currentEpuGridSquareIds = this.epuDataService.CurrentSession.CurrentSample.GridSquares.Select(g => g.AtlasNodeId);
            // True when the atlas has a node whose id matches no square's AtlasNodeId. Example:
            // squares {1, 2} and nodes {1, 2, 3} give true, while nodes {1} give false, so removed
            // nodes are not detected. The Select is deferred, so the grid squares are enumerated
            // again for each node.
            return atlasFromAtlasModule.Nodes.Any(atlasNode => currentEpuGridSquareIds.All(i => i != atlasNode.Id));
        }

        /// <summary>
        /// A null atlas leaves the existing squares untouched.
        /// </summary>
        private void CopyGridSquaresFromCurrentAtlasToEpuSample(IAtlas? currentAtlas)
        {
            if (currentAtlas == null)
            {
                return;
            }

            var epuSample = this.epuDataService.CurrentSession.CurrentSample;

            var dateTimeNow = DateTime.Now;
            // If no node carries a category, every node becomes a selected square. Otherwise only
            // nodes whose category is in SelectedCategories are selected. Example: categories {2}
            // selects a node of category 2 but not one of category 3 or one with no category. All
            // squares share one timestamp.
            var categorizationWasPerformed = currentAtlas.Nodes.Any(x => x.Category.HasValue);
            var selectedNodeCategories = currentAtlas.SelectedCategories.ToArray();
            using (var gridSquaresManager = epuSample.ManageGridSquares())
            {
                gridSquaresManager.RemoveGridSquares();
                // Nodes are added in parallel, so AddGridSquare runs on several threads at once
                // and the order of addition is not fixed.
                currentAtlas.Nodes?
                    .AsParallel()
                    .ForAll(node =>
                    {
                        var selected =
                            !categorizationWasPerformed ||
                            node.Category.HasValue && selectedNodeCategories.Contains(node.Category.Value);
                        gridSquaresManager.AddGridSquare(node.Id, dateTimeNow, node.StagePosition, selected);
                    });
            }
        }

        private void UpdateAutoLoaderDescriptionForEpuSessionAtlas()
        {
            // When the session has no autoloader slot, -2 is passed to GetSampleName.
            var slotNumber = this.epuDataService.CurrentSession.AutoloaderSlot ?? -2;
            this.epuDataService.CurrentSession.AutoloaderDescription = this.atlasImportService.GetSampleName(slotNumber);
        }
    }
}
#nullable restore
