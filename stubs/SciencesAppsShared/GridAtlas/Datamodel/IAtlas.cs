// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): an acquired atlas: its grid square nodes, the categories the user selected, its image and alignment.
using System.Collections.Generic;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public interface IAtlas
    {
        IEnumerable<IAtlasNode> Nodes { get; }

        IEnumerable<int> SelectedCategories { get; }

        AtlasAlignmentTransformation AtlasAlignmentTransformation { get; }

        MicroscopeImage GetImage();
    }
}
