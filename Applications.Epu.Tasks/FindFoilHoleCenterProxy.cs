/*
 * Finds the foil hole in a microscope image and stores it as a Shape2D. Hole size and spacing come
 * from the current sample's filter settings and are converted to pixels before the first task,
 * FindFoilHoleCenterTask, runs. If that task gives no hole and the grid is hexagonal,
 * FindBrightHoleCenterTask runs as a fallback and picks the blob nearest the image center.
 * Exceptions from either task are reported through the status service and not rethrown. Afterwards
 * the image's CustomData entry for this result is replaced, or removed when no hole was found.
 */
using System;
using System.Collections.Generic;
using Applications.EPU.Tasks;
using Applications.Epu.Datamodel;
using Rendario;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;
using Rendario.Types;

namespace Applications.Epu.Tasks
{
    public class FindFoilHoleCenterProxy : IFindFoilHoleCenterProxy
    {
        public IEpuDataService EpuDataService { get; }
        public IStatusUpdateService StatusUpdateService { get; }
        public IBasicCalibration BasicCalibration { get; }
        public Shape2D FoilHole { get; private set; }

        public FindFoilHoleCenterProxy(IEpuDataService epuDataService, 
                                       ICalibrationService calibrationService, 
                                       IStatusUpdateService statusUpdateService) 
        {
            EpuDataService = epuDataService;
            StatusUpdateService = statusUpdateService;
            BasicCalibration = calibrationService.BasicCalibration;
        }

        public void Execute(MicroscopeImage foilHoleImage)
        {
            // Cleared first so that a failed run does not leave the previous image's hole, which
            // would otherwise be written into this image's CustomData.
            FoilHole = null;
            // Only the X pixel size is used, for both hole size and spacing. For example, a hole
            // size of 1.2 and a pixel size of 0.01 in the same unit give 120 pixels.
            var pixelSize = foilHoleImage.SpatialScale.Value.PixelSize.X;

            // Create and execute the task
            var task = new FindFoilHoleCenterTask
                           {
                               Image = foilHoleImage.RawImage,
                               HoleSize = EpuDataService.CurrentSession.CurrentSample.FilterHolesSettings.HoleSize / pixelSize,
                               Spacing = EpuDataService.CurrentSession.CurrentSample.FilterHolesSettings.HoleSpacing / pixelSize,
                               I0 = 0,
                               TiltAngle = foilHoleImage.MicroscopeData.Stage.Position.A,
                               TiltAxisOrientation = 0
                           };

            // Correct for tilt during collection with respect to the nominal magnification that used to calculate the hole size and spacing settings in the session file.
            if (RangeComparer.Compare(task.TiltAngle, 0) != 0)
            {
                // The tilt axis orientation is read from calibration only when the stage tilt
                // angle compares unequal to zero; otherwise it stays 0.
                task.TiltAxisOrientation = BasicCalibration.GetTiltAxisOrientation();
            }

            try
            {
                task.Execute();
            }
            catch (Exception err)
            {
                // The error is reported rather than thrown, so the fallback check and the
                // CustomData update still run.
                StatusUpdateService.ReportError("Finding foil hole center failed: " + err.Message);
            }

            if (task.FoilHole != null)
            {
                var node = task.FoilHole;
                // Copies the node's center, size, rotation, shear and quality into a new Shape2D.
                FoilHole = new Shape2D(node.Center, new System.Drawing.SizeF(node.Size.X, node.Size.Y), node.Rotation, node.Shear,
                                                  node.Quality);
            }
            else if (EpuDataService.CurrentSession.CurrentSample.GridType == GridType.HexagonalGrid)
            {
                StatusUpdateService.ReportMessage("Foil hole center not found, performing second attempt");

                // The fallback receives no tilt angle or orientation, only the image, pixel hole
                // size and spacing.
                var secondTask = new FindBrightHoleCenterTask
                {
                    Image = foilHoleImage.RawImage,
                    HoleSize = EpuDataService.CurrentSession.CurrentSample.FilterHolesSettings.HoleSize / pixelSize,
                    Spacing = EpuDataService.CurrentSession.CurrentSample.FilterHolesSettings.HoleSpacing / pixelSize
                };
                try
                {
                    secondTask.Execute();
                    // FindBrightHoleCenterTask leaves PointF.Empty when it finds no blob, or when
                    // the chosen blob is farther than maxSpacing/√2 from the center. In that case
                    // FoilHole stays null.
                    if (!secondTask.FoilHole.IsEmpty)
                    {
                        FoilHole = secondTask.FoilholeShape;
                    }
                }
                catch (Exception err)
                {
                    StatusUpdateService.ReportError("Finding foil hole center failed: " + err.Message);
                }
            }

            AddOrReplaceFoilHoleRecenterResults(foilHoleImage);
        }

        private void AddOrReplaceFoilHoleRecenterResults(MicroscopeImage foilHoleImage)
        {
            // The old entry is removed first because Dictionary.Add throws on a duplicate key.
            // This also clears a stale result when nothing was found.
            if (foilHoleImage.CustomData != null &&
                foilHoleImage.CustomData.ContainsKey("FindFoilHoleCenterResults"))
            {
                foilHoleImage.CustomData.Remove("FindFoilHoleCenterResults");
            }

            if (FoilHole != null)
            {
                // The dictionary is created only when there is a result to store.
                if (foilHoleImage.CustomData == null)
                {
                    foilHoleImage.CustomData = new Dictionary<string, object>();
                }

                foilHoleImage.CustomData.Add("FindFoilHoleCenterResults", FoilHole);
            }
        }
    }
}
