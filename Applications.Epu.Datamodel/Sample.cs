/*
 * Settable sample whose grid squares are replaced only through the manager from ManageGridSquares;
 * microscope settings are looked up by id in a dictionary.
 */
using System.Collections.Generic;
using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.Applications.Common.Services;

namespace Applications.Epu.Datamodel
{
    public class Sample : ISample
    {
        public FilterHolesSettings FilterHolesSettings { get; set; } = new FilterHolesSettings();
        public GridType GridType { get; set; }

        public Dictionary<ExperimentSettingsId, MicroscopeSettings> MicroscopeSettingsById { get; } = new Dictionary<ExperimentSettingsId, MicroscopeSettings>();

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an id that was never stored.
        /// </summary>
        public MicroscopeSettings GetMicroscopeSettings(ExperimentSettingsId id) => MicroscopeSettingsById[id];
        public string AtlasId { get; set; }
        public IEnumerable<IGridSquare> GridSquares { get; internal set; } = new IGridSquare[0];
        /// <summary>
        /// Each call makes a new copy of the list; when two managers are open, the one disposed
        /// last overwrites the other's result.
        /// </summary>
        public IGridSquaresManager ManageGridSquares() => new GridSquaresManager(this);
    }
}
