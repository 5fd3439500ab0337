// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): an atlas given by the caller; GetImage() hands out a fresh copy of its image.
using System;
using System.Collections.Generic;
using Rendario.Imaging;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public class Atlas : IAtlas
    {
        private readonly MicroscopeImage image;

        public Atlas(IEnumerable<IAtlasNode> nodes, IEnumerable<int> selectedCategories, MicroscopeImage image = null)
        {
            Nodes = nodes;
            SelectedCategories = selectedCategories;
            this.image = image;
        }

        public IEnumerable<IAtlasNode> Nodes { get; }

        public IEnumerable<int> SelectedCategories { get; }

        public AtlasAlignmentTransformation AtlasAlignmentTransformation { get; set; }

        public MicroscopeImage GetImage()
        {
            if (image == null)
            {
                return null;
            }

            var raw = image.RawImage;
            var copy = new RawImage(raw.Size, raw.PixelEncoding, raw.Bits, (Array)raw.Pixels.Clone());
            return new MicroscopeImage(copy, image.SpatialScale?.PixelSize.X ?? 0, image.MicroscopeData.Stage.Position);
        }
    }
}
