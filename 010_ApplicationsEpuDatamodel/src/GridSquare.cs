using System;
using Rendario.Applications.Common.Types;
using Rendario.SharedObjects;

namespace Applications.Epu.Datamodel
{
    public class GridSquare : IGridSquare
    {
        public int Id { get; set; }
        public bool HasImage { get; set; }
        public ManagedObjectState State { get; set; }
        public int AtlasNodeId { get; set; }
        public DateTime Created { get; set; }
        public StagePosition StagePosition { get; set; }
        public bool Selected { get; set; }
    }
}
