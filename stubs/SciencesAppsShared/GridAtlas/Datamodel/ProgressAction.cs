// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the callback that receives progress of an atlas operation.
namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public delegate void ProgressAction(ProgressData progress);
}
