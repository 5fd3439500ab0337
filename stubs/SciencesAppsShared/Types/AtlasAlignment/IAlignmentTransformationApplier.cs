// Stand-in for the SciencesAppsShared atlas alignment: maps atlas stage positions onto the stage of the reloaded grid.
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.AtlasAlignment
{
    public interface IAlignmentTransformationApplier
    {
        StagePosition ApplyForwardTransform(StagePosition position, AtlasAlignmentTransformation transformation);
    }
}
