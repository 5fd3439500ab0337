// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): a grid square found on the atlas.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public interface IAtlasNode
    {
        int Id { get; }

        int? Category { get; }

        StagePosition StagePosition { get; }
    }
}
