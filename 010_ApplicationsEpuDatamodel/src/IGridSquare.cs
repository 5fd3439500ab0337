using Rendario.Applications.Common.Types;

namespace Applications.Epu.Datamodel
{
    public interface IGridSquare
    {
        int Id { get; }
        bool HasImage { get; }
        ManagedObjectState State { get; }
        int AtlasNodeId { get; }
    }
}
