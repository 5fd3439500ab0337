// Stand-in for Rendario.Applications.Common.CalibrationsAccess (the maker's calibration access): the calibrations.
namespace Rendario.Applications.Common.CalibrationsAccess
{
    public interface ICalibrationService
    {
        IBasicCalibration BasicCalibration { get; }
    }
}
