// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the affine transformation (x' = M11 x + M12 y + OffsetX, y' = M21 x + M22 y + OffsetY)
// that aligns the atlas to the stage after the grid was reloaded.
namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public class AtlasAlignmentTransformation
    {
        public double M11 { get; set; } = 1;
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; } = 1;
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }
}
