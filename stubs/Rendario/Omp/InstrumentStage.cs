// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the demo
// microscope's stage; it moves at once and reports every move.
using System;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Omp.Interface
{
    public class InstrumentStage
    {
        private StagePosition position;

        public event EventHandler PositionChanged;

        public StagePosition Position => position;

        /// <summary>The Z (metres) at which the specimen is at eucentric height; set by whoever sets up the demo microscope.</summary>
        public double EucentricHeight { get; set; }

        public void MoveTo(StagePosition newPosition)
        {
            position = newPosition;
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
