// Stand-in for the DMP (Athena data management platform) client library: the metadata of one foil hole that goes with
// a grid square image.
namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces
{
    public class FoilHoleMetaData
    {
        public string SessionName { get; set; }
        public string SessionId { get; set; }
        public int GridSquareId { get; set; }
        public int FoilHoleId { get; set; }
        public double? HoleSpacing { get; set; }
    }
}
