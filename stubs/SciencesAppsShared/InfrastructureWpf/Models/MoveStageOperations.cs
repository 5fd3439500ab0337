// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage operations: moves the demo microscope's stage
// (only the axes asked for) to the stage position of a point of an image, through the calibration, then calls back
// (also when the move fails).
// It does not take the instrument lock (its caller, e.g. a paused auto function, holds it).
using System;
using System.Drawing;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class MoveStageOperations : IMoveStageOperations
    {
        private readonly IBasicCalibration calibration;

        public MoveStageOperations(ICalibrationService calibrationService)
        {
            calibration = calibrationService.BasicCalibration;
        }

        public void MoveStageIgnoringInstrumentLock(MicroscopeImage image, System.Windows.Point pointOnImage, StageAxisMask axes, Action onCompleted)
        {
            try
            {
                var stage = OmpFactory.Instrument.Stage;
                var target = calibration.GetStagePosition(image, new PointF((float)pointOnImage.X, (float)pointOnImage.Y));
                var position = stage.Position;
                if (axes.HasFlag(StageAxisMask.X))
                {
                    position.X = target.X;
                }

                if (axes.HasFlag(StageAxisMask.Y))
                {
                    position.Y = target.Y;
                }

                stage.MoveTo(position);
            }
            finally
            {
                onCompleted();
            }
        }
    }
}
