// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): a grid square found on the atlas.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public class AtlasNode : IAtlasNode
    {
        public AtlasNode(int id, int? category, StagePosition stagePosition)
        {
            Id = id;
            Category = category;
            StagePosition = stagePosition;
        }

        public int Id { get; }

        public int? Category { get; }

        public StagePosition StagePosition { get; }
    }
}
