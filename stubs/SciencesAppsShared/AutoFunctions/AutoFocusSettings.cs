// Stand-in for the SciencesAppsShared auto-function settings: the settings of an auto-focus kind of auto function.
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Settings
{
    public class AutoFocusSettings
    {
        /// <summary>Defocus to end at, metres.</summary>
        public double DesiredDefocus { get; set; }

        /// <summary>Iterate until the defocus is this close to the desired one, metres.</summary>
        public double IterateToDefocus { get; set; }

        /// <summary>Largest focus change of one iteration, metres.</summary>
        public double MaximumFocusChange { get; set; }

        public int MaximumIterations { get; set; }
        public MeasureShiftSettings MeasureShiftSettings { get; set; }
    }
}
