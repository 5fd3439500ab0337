// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): the task that brings the stage to
// eucentric height, measured by beam tilt.
namespace Rendario.Applications.Common.Tasks
{
    public interface IAutoEucentricHeightBeamTiltTask
    {
        AutoEucentricHeightBeamTiltSettings AutoEucentricHeightBeamTiltSettings { get; set; }

        void Execute();
        void Stop();
    }
}
