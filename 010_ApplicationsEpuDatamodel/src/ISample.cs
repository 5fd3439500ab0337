using System.Collections.Generic;

namespace Applications.Epu.Datamodel
{
    public interface ISample
    {
        FilterHolesSettings FilterHolesSettings { get; }
        GridType GridType { get; }
        string AtlasId { get; set; }
        IEnumerable<IGridSquare> GridSquares { get; }
        IGridSquaresManager ManageGridSquares();
    }
}
