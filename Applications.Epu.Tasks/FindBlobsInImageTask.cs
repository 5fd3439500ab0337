using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Applications.Epu.Tasks;
using Applications.SciencesAppsShared.Types.Extensions;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Rendario.Types;

namespace Applications.EPU.Tasks
{
    /// <summary>
    /// Finds candidate holes with a difference-of-Gaussians filter, keeps local maxima inside a
    /// mean-threshold mask (BlobList), then optionally thins them by spacing (Positions).
    /// </summary>
    public class FindBlobsInImageTask : IFindBlobsInImageTask
    {
        public RawImage Image { get; set; }

        public double Diameter { get; set; }

        public double? Spacing { get; set; }

        public int? Range { get; set; }

        public IList<PointF> Positions { get; private set; }

        public List<PointF> BlobList { get; private set; }
        
        
        /// <summary>
        /// The wider Gaussian's sigma is 1.15 times the narrower one.
        /// </summary>
        const float GaussianKernelScaleFactor = 1.15f;

        /// <summary>
        /// At or above this sigma the Gaussians are applied in Fourier space rather than as spatial
        /// filters.
        /// </summary>
        const int GaussianKernelScaleThreshold = 270;

        const double SpacingCorrectionFactor = 0.75;

        const double SpacingCutoffFactor = 2.75;
        
        
        private DiagnosticDataSettings diagnosticDataSettings;
        private DiagnosticDataSaver DiagnosticDataSaver { get; set; }

        /// <summary>
        /// Settings are read from the config file lazily, on the first get, unless a value was set
        /// before.
        /// </summary>
        public DiagnosticDataSettings DiagnosticDataSettings
        {
            get
            {
                if (diagnosticDataSettings == null)
                {
                    diagnosticDataSettings = new DiagnosticDataSettings();
                    diagnosticDataSettings.ReadDiagnosticDataSettingsFromConfigfile();
                }

                return diagnosticDataSettings;
            }
            set => diagnosticDataSettings = value;
        }
        
        public void Execute()
        {
            try
            {
                // Created per run and disposed and nulled in finally, so every Execute gets a
                // fresh saver.
                if (DiagnosticDataSaver == null)
                {
                    DiagnosticDataSaver = new DiagnosticDataSaver(DiagnosticDataSettings,GetType().Name);
                }

                int range;
                // Example: Diameter 40 and no Spacing gives (int)(50 + 0.5) = 50; Spacing 60,
                // which is below 80, gives (int)(30 + 0.5) = 30. The range is also the grid step,
                // so it has to be positive.
                if (!Range.HasValue)
                {
                    // Since the spacing is only used as a search range, we simply take a local maximum
                    // of the range on the rounded number.
                    range = !Spacing.HasValue || Spacing >= 2 * Diameter ?
                        (int) ((1.25 * Diameter) + 0.5) :
                        (int) ((Spacing / 2) + 0.5);
                }
                else
                {
                    range = Range.Value;
                }

                using (RawImage dogImage = FindDoGMethod(Image, Diameter))
                {
                    using (var maskImage = GetMaskImage(Image))
                    {
                        // Calculate where to start looking for holes 
                        BlobList = LocalNonMaxSupression(dogImage, range, maskImage).ToList();
                        // Positions is BlobList itself or a subset of it.
                        Positions = SparseHoleSelection(BlobList, Spacing);
                        // Runs inside the try because it needs DiagnosticDataSaver, which finally
                        // disposes.
                        DiagnosticSaveHolePositions();
                    }
                }
            }
            finally
            {
                DiagnosticDataSaver?.Dispose();
                DiagnosticDataSaver = null;
            }

        }

        /// <summary>
        /// Smooths with a Gauss of 3 and thresholds at the mean of the smoothed image.
        /// LocalNonMaxSupression reads the result as UInt16 and treats non-zero values as inside
        /// the mask.
        /// </summary>
        private RawImage GetMaskImage(RawImage image)
        {
            using (var ripl = new RIPL())
            {
                using (var filteredImage = ripl.Filters.Gauss(image, 3))
                {
                    var mean = ripl.Statistics.Mean(filteredImage);
                    // The original code makes a distinction between dark holes and light holes. For light 
                    // holes it creates a mask of all pixels higher than a threshold (in some cases an 
                    // adaptive threshold is used). For dark holes inverts the image and the process is the
                    // same as for bright holes.
                    // We tried applying the mask on the image rather than on the mask, but profiling clearly
                    // showed that the current approach is better.
                    return ripl.Basic.Threshold(filteredImage, mean, 0, mean, 255);
                }
            }
        }

        private void DiagnosticSaveHolePositions()
        {
            if(DiagnosticDataSettings.DiagnosticSaveStrategy == DiagnosticSaveStrategy.Always)
            {
                // The file is overwritten on each run, one "X ; Y" line per position.
                using (StreamWriter file = new StreamWriter(DiagnosticDataSaver.DiagnosticDataDirectory + "\\HolePositions.txt", false))
                {
                    foreach (var position in Positions)
                    {
                            var textPosition = $"{position.X} ; {position.Y}";
                            file.WriteLine(textPosition);
                    }
                }
            }
        }

        private RawImage FindDoGMethod(RawImage image, double holeSize)
        {
            using (var ripl = new RIPL())
            {
                // Converted to 32-bit floats because LocalNonMaxSupression reads the DoG image as
                // float.
                var imageAsFloat = ripl.Conversions.Cast(image, target_bits: 32, target_encoding: RawImage.Encoding.Luminance);

                RawImage gaussedHoleImageOne;
                RawImage gaussedHoleImageTwo;
                double radius = holeSize * 0.5;
                // Example: holeSize 100 gives radius 50, sigma ≈ 35.36 and a second sigma ≈ 40.66.
                // The FFT branch starts at holeSize ≈ 763.7, where sigma reaches 270.
                double gaussradius = radius / Math.Sqrt(2);
                double gaussradius2 = (gaussradius) * GaussianKernelScaleFactor;

                if (gaussradius < GaussianKernelScaleThreshold)
                {
                    gaussedHoleImageOne = ripl.Filters.Gauss(imageAsFloat, gaussradius);
                    gaussedHoleImageTwo = ripl.Filters.Gauss(imageAsFloat, gaussradius2);
                }
                else
                {
                    // Both Gaussians are taken from the same forward transform.
                    var fftImage = ripl.Transforms.FFT(imageAsFloat, RIPL.FFT_Mode.Forward);
                    var gausFFTimageOne = ripl.Fourier.GaussDerivative(fftImage, gaussradius, 0, 0);
                    gaussedHoleImageOne = ripl.Transforms.IFFT(gausFFTimageOne);
                    var gausFFTimageTwo = ripl.Fourier.GaussDerivative(fftImage, gaussradius2, 0, 0);
                    gaussedHoleImageTwo = ripl.Transforms.IFFT(gausFFTimageTwo);
                    fftImage.Dispose();
                    gausFFTimageOne.Dispose();
                    gausFFTimageTwo.Dispose();
                }

                imageAsFloat.Dispose();

                // Saved before the inputs are disposed; the caller owns and disposes the returned
                // DoG image.
                DiagnosticDataSaver.SaveImage(gaussedHoleImageOne, "gussianFilteredImageOne");
                DiagnosticDataSaver.SaveImage(gaussedHoleImageTwo, "gussianFilteredImageTwo");

                var dogImage = ripl.Basic.Subtract(gaussedHoleImageOne, gaussedHoleImageTwo);
                DiagnosticDataSaver.SaveImage(dogImage, "dogImage");
                gaussedHoleImageOne.Dispose();
                gaussedHoleImageTwo.Dispose();

                return dogImage;
            }
        }

        /// <summary>
        /// This routine finds the brightest pixel in a 'range' x 'range' grid and checks wether it is
        /// also the brightest in the surrounding area.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="range">The range.</param>
        ///<param name="mask">The mask; only pixels inside it are considered.</param>
        /// <returns></returns>
        private IEnumerable<PointF> LocalNonMaxSupression(RawImage image, int range, RawImage mask)
        {
            var retVal = new List<PointF>();

            using (var accessor = image.GetReadAccess<float>())
            {
                using (var maskAccessor = mask.GetReadAccess<UInt16>())
                {
                    // Cells are range x range. Origins stop before Size - range, so the last
                    // partial strip is never a cell. Example: width 100 and range 30 give origins
                    // 0, 30 and 60, and columns 90 to 99 are only seen as neighbours.
                    for (var originY = 0; originY < image.Size.Height - range; originY += range)
                    {
                        for (var originX = 0; originX < image.Size.Width - range; originX += range)
                        {

                            // Starts at the cell origin even when that pixel is outside the mask.
                            // If it is brighter than every masked pixel in the cell, the check
                            // below drops the whole cell.
                            var localMaxX = originX;
                            var localMaxY = originY;

#pragma warning disable S878
                            // Find the maximum value in the current range grid
                            for (var y = originY; y < originY + range; y++)
                            for (var x = originX; x < originX + range; x++)
#pragma warning restore 
                            {
                                if (maskAccessor[y, x] > 0 && accessor[y, x] > accessor[localMaxY, localMaxX])
                                {
                                    localMaxX = x;
                                    localMaxY = y;
                                }
                            }

                            if (maskAccessor[localMaxY, localMaxX] == 0)
                            {
                                // We skip points that aren't part of the mask
                                continue;
                            }

                            // The neighbourhood reaches range pixels around the peak and is
                            // clipped to the image, so it is at most (2*range+1)^2 pixels.
                            var lowY = Math.Max(localMaxY - range, 0);
                            var lowX = Math.Max(localMaxX - range, 0);
                            var highY = Math.Min(localMaxY + range, image.Size.Height - 1);
                            var highX = Math.Min(localMaxX + range, image.Size.Width - 1);
                            var addToResults = true;

                            for (var localY = lowY; localY <= highY; localY++)
                            {
                                for (var localX = lowX; localX <= highX; localX++)
                                {
                                    // We found a bigger peak in the wider grid area, so this is not a
                                    // local maximum
                                    if (localY < originY ||
                                        localY >= originY + range ||
                                        localX < originX ||
                                        localX >= originX + range)
                                    {
                                        // Only pixels outside the current cell are compared, with
                                        // no mask test. Strictly greater means equal peaks in
                                        // neighbouring cells are both kept.
                                        if (accessor[localY, localX] > accessor[localMaxY, localMaxX])
                                        {
                                            addToResults = false;
                                            break;
                                        }
                                    }
                                }

                                if (!addToResults)
                                {
                                    break;
                                }
                            }

                            if (addToResults)
                            {
                                // Points are whole-pixel coordinates, added in row-major cell
                                // order.
                                retVal.Add(new PointF(localMaxX, localMaxY));
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// This sparse hole selection only accepts holes of which the
        /// euclidean distance from all accepted holes is at least
        /// a certain minimum derived from the spacing and the diameter.
        /// </summary>
        /// <param name="candidateLocations">The candidate locations.</param>
        /// <param name="spacing">The maximal spacing that is accepted.</param>
        /// <returns>The accepted locations.</returns>
        private List<PointF> SparseHoleSelection(List<PointF> candidateLocations, double? spacing)
        {
            // Returns the same list instance when there is no spacing, when spacing is at most
            // 2.75 x Diameter (for example 137.5 for Diameter 50), or when the list is empty.
            if (!spacing.HasValue || spacing.Value <= (Diameter * SpacingCutoffFactor) || candidateLocations.Count == 0)
	        {
		        return candidateLocations;
	        }
            
            var expectedAngle = Math.PI / 6;
            // Example: spacing 200 and Diameter 50 give 200 x cos 30° + 25 ≈ 198.2. The correction
            // gives 200 - 37.5 = 162.5, and the larger value, 198.2, is used.
            var threshholdToDetectIncorrectSpacing = (spacing.Value*Math.Cos(expectedAngle)) + Diameter / 2;
            var correction = this.Diameter * SpacingCorrectionFactor;
            var thresholdToSkipFoilHoles = Math.Max(threshholdToDetectIncorrectSpacing,(spacing.Value-correction));
            // The first candidate is always kept, and the result depends on candidate order. Where
            // is lazy, so each candidate is tested against every hole accepted so far. The first
            // one fails against itself at distance 0 and is not added twice.
            var acceptedLocations = new List<PointF>() { candidateLocations[0] };

            // At present this is very naive in that it ignores foil holes that are close to ice ice. But this
            // appears to be how it was done in the original epuscript code.
            foreach (var location in candidateLocations.Where(
                location => acceptedLocations.All(x=>x.EuclideanDistance(location) >= thresholdToSkipFoilHoles)))
            {
                acceptedLocations.Add(location);
            }

            return acceptedLocations;
        }
    }
}
