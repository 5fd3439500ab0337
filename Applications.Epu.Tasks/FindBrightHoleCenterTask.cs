using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rendario.Applications.Common.Algorithms;
using Rendario.Applications.Common.Logging;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Rendario.Types;

namespace Applications.EPU.Tasks
{
    /// <summary>
    ///     Implement to locate the center of a foil hole by finding the hole closest to the image center
    /// </summary>
    public class FindBrightHoleCenterTask : IFindBrightHoleCenterTask
    {
        /// <summary>
        ///     Diameter of the foil hole is deemed not accurate if its deviation (apart from the pixel adjustment) is larger than
        ///     MAX_HOLE_DIAMETER_DEVIATION * hole size in pixel
        /// </summary>
        private const double MaxHoleDiameterDeviation = 0.125;

        private const string MessagePrefix = nameof(FindBrightHoleCenterTask);

        private static readonly LogMessage Log = new LogMessage(MessagePrefix, typeof(FindBrightHoleCenterTask));

        #region IFindBrightHoleCenterTask Members

        public RawImage Image { get; set; }
        /// <summary>
        ///     Expected foil hole size in pixel
        /// </summary>
        public double HoleSize { get; set; }

        /// <summary>
        /// Zero disables the spacing-based check in FindMostLikelyFoilHole; negative values are
        /// rejected.
        /// </summary>
        public double Spacing { get; set; }

        /// <summary>
        ///     Output: foil hole center in pixel that is closest to the image center
        /// </summary>
        public PointF FoilHole { get; private set; }

        public Shape2D FoilholeShape { get; private set; }

        /// <summary>
        ///     Execute the task
        /// </summary>
        public void Execute()
        {
            // Runs before logging because the log message reads Image.Descriptor.
            this.CheckInputs();

            Log.Developer1.Information(string.Format("Task start: FindBrightHoleCenterTask. Image size ={0}, HoleSize = {1}, Spacing = {2}", 
                                                     Image.Descriptor.Size,
                                                     HoleSize,
                                                     Spacing));

            try
            {
                // No Spacing is passed, so SparseHoleSelection returns every candidate. The grid
                // cell size is the hole size truncated to an int.
                var findBlobsTask = new FindBlobsInImageTask
                    {
                        Image = Image,
                        Diameter = HoleSize,
                        Range = (int) HoleSize
                    };
                findBlobsTask.Execute();

                var blobList = findBlobsTask.Positions;
                this.FoilHole = this.FindMostLikelyFoilHole(blobList.ToList(), Spacing);

                // HoleSize is passed for both axes of the shape.
                var radius = new SizeF((float) HoleSize, (float) HoleSize);
                this.FoilholeShape = new Shape2D(FoilHole, radius, 0, 0, 0);
                Log.Developer1.Information(string.Format("Task finished: FindBrightHoleCenterTask. FoilHoleCenter = {0}", FoilHole));
            }
            // ReSharper disable once CatchAllClause
            catch (Exception e)
            {
                // FoilHole and FoilholeShape are assigned only on success, so after a failure they
                // keep the values from the previous run.
                Log.Developer1.Error(string.Format("Exception: {0}", e));
                ImageAnalysisFunctions.SaveImageForDebugging(Image, e, " FindHexagonalGridFoilHoleCenterTask.", $" HoleSize : {HoleSize} ");
                throw;
            }
        }

        private void CheckInputs()
        {
            if (Image == null)
            {
                throw new ArgumentException( "FindBrightHoleCenterTask No value for Image defined.");
            }

            if (HoleSize <= 0)
            {
                throw new ArgumentException( "FindBrightHoleCenterTask No value for HoleSize defined.");
            }

            if (Spacing < 0.0)
            {
                throw new ArgumentException( "FindBrightHoleCenterTask No value for Spacing defined.");
            }
        }

        #endregion

        #region Private Methods

        private PointF FindMostLikelyFoilHole(List<PointF> blobList, double spacing)
        {
            // we first find the center of the image.
            var centerX = Image.Size.Width / 2;
            // Integer division: for odd sizes the center is rounded down.
            var centerY = Image.Size.Height / 2;

            // and we find the normalized distance to the center of this image. (i.e. idist = sqrt((x-center_x)^2 + (y-center_y^2)
            var minDistance = double.MaxValue;
            // PointF.Empty, which is (0,0), is the result when the list is empty or no blob passes
            // the center check.
            var retVal = PointF.Empty;
            if (blobList.Count > 0)
            {
                foreach (var p in blobList)
                {
                    var distance = Math.Sqrt(Sqr(p.X - centerX) + Sqr(p.Y - centerY));
                    // Using <= means that on equal distances the later blob in the list wins.
                    if (distance <= minDistance)
                    {
                        minDistance = distance;
                        retVal = p;
                    }
                }

                // at this moment 'retVal' contains the position closest to the center of the image in 'blobList' and 
                // 'minDistance' its distance to that center. Moreover we have 'spacing' the distance between adjacent blobs.
                // Unfortunately due to noise in the determination of 'spacing' we determine the closest position by finding
                // the BLOB closest to the center within the determined 'spacing' plus a marging.

                if (spacing > 0)
                {
                    // Example: spacing 100 gives a window of 87.5 to 112.5 pixels around the
                    // reference blob.
                    var minSpacing = (1.0 - MaxHoleDiameterDeviation) * spacing;
                    var maxSpacing = (1.0 + MaxHoleDiameterDeviation) * spacing;

                    if (retVal != PointF.Empty)
                    {
                        // we now find the BLOB closest to the center of the image within the distance 
                        // <spacing> +- <MaxHoleDiameterDeviation> ( i.e. [0.875*spacing,1.125*spacing] in which the candidate is positioned 
                        // relative to the middle of the image.
                        var refBlob = retVal;
                        foreach (var p in blobList )
                        {
                            var distance = Math.Sqrt(Sqr(p.X-centerX) + Sqr(p.Y-centerY));
                            var inSpace = Math.Sqrt(Sqr(p.X-refBlob.X) + Sqr(p.Y-refBlob.Y));
                            if (minSpacing < inSpace &&
                                inSpace < maxSpacing &&
                                distance < minDistance)
                            {
                                minDistance = distance;
                                retVal = p;
                            }
                        }
                    }

                    // Make sure the found hole is close to the center, this prevents looking to the corners
                    if (minDistance > maxSpacing / Math.Sqrt(2))
                    {
                        // Example: for spacing 100, blobs farther than 112.5 / √2 ≈ 79.5 pixels
                        // from the center are rejected. With spacing 0 this check is skipped, and
                        // the closest blob is returned wherever it lies.
                        retVal = PointF.Empty;
                    }
                }
            }

            return retVal;
        }

        private static double Sqr(double a)
        {
            return a*a;
        }
        #endregion
    }
}
