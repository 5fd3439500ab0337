// Stand-in for the SciencesAppsShared atlas alignment: applies the atlas alignment transformation to X and Y.
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.AtlasAlignment
{
    public class AlignmentTransformationApplier : IAlignmentTransformationApplier
    {
        public StagePosition ApplyForwardTransform(StagePosition position, AtlasAlignmentTransformation transformation)
        {
            var x = position.X;
            var y = position.Y;
            position.X = transformation.M11 * x + transformation.M12 * y + transformation.OffsetX;
            position.Y = transformation.M21 * x + transformation.M22 * y + transformation.OffsetY;
            return position;
        }
    }
}
