// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): the settings of the AutoEucentric
// by beam tilt task.
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Tasks
{
    public class AutoEucentricHeightBeamTiltSettings
    {
        public Acquisition AcquisitionSettings { get; set; }
        public Optics OpticsSettings { get; set; }

        /// <summary>Defocus to end at, metres.</summary>
        public double DesiredDefocus { get; set; }

        /// <summary>Iterate until the defocus is this close to the desired one, metres.</summary>
        public double IterateToDefocus { get; set; }

        /// <summary>Largest stage Z change of one iteration, metres.</summary>
        public double MaximumFocusChange { get; set; }

        public int MaxIterations { get; set; }
        public MeasureShiftSettings MeasureShiftSettings { get; set; }
        public bool ApplyEucentricCorrection { get; set; }
    }
}
