/*
 * Read view of a sample: hole settings, grid type, microscope settings by id and grid squares. In
 * Sample, the grid squares change only through the manager that ManageGridSquares returns, once it
 * is disposed.
 */
using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.Applications.Common.Services;
using System.Collections.Generic;

namespace Applications.Epu.Datamodel
{
    public interface ISample
    {
        FilterHolesSettings FilterHolesSettings { get; }
        GridType GridType { get; }

        MicroscopeSettings GetMicroscopeSettings(ExperimentSettingsId id);
        string AtlasId { get; set; }
        IEnumerable<IGridSquare> GridSquares { get; }
        IGridSquaresManager ManageGridSquares();
    }
}
