// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): AutoEucentric by beam tilt on the demo
// stage: each iteration measures the defocus (the stage Z above eucentric height) and moves Z towards the desired
// defocus by at most MaximumFocusChange; fails when MaxIterations do not bring it within IterateToDefocus; Stop() ends it
// with a TaskStoppedException.
using System;
using Rendario.Applications.Common.Omp.Interface;

namespace Rendario.Applications.Common.Tasks
{
    public class AutoEucentricHeightBeamTiltTask : IAutoEucentricHeightBeamTiltTask
    {
        private readonly InstrumentStage stage;
        private volatile bool stopped;

        public AutoEucentricHeightBeamTiltTask(InstrumentStage stage)
        {
            this.stage = stage;
        }

        public AutoEucentricHeightBeamTiltSettings AutoEucentricHeightBeamTiltSettings { get; set; }

        public void Execute()
        {
            var settings = AutoEucentricHeightBeamTiltSettings;
            for (var iteration = 0; iteration <= settings.MaxIterations; iteration++)
            {
                if (stopped)
                {
                    throw new TaskStoppedException();
                }

                var correction = settings.DesiredDefocus - (stage.Position.Z - stage.EucentricHeight);
                if (Math.Abs(correction) <= settings.IterateToDefocus)
                {
                    return;
                }

                if (iteration == settings.MaxIterations)
                {
                    throw new InvalidOperationException($"Eucentric height not reached in {settings.MaxIterations} iterations.");
                }

                if (settings.ApplyEucentricCorrection)
                {
                    var position = stage.Position;
                    position.Z += Math.Max(-settings.MaximumFocusChange, Math.Min(settings.MaximumFocusChange, correction));
                    stage.MoveTo(position);
                }
            }
        }

        public void Stop() => stopped = true;
    }
}
