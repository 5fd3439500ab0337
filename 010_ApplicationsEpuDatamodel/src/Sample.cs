using System.Collections.Generic;

namespace Applications.Epu.Datamodel
{
    public class Sample : ISample
    {
        public FilterHolesSettings FilterHolesSettings { get; set; } = new FilterHolesSettings();
        public GridType GridType { get; set; }
        public string AtlasId { get; set; }
        public IEnumerable<IGridSquare> GridSquares { get; internal set; } = new IGridSquare[0];
        public IGridSquaresManager ManageGridSquares() => new GridSquaresManager(this);
    }
}
