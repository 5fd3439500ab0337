// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): which aperture mechanism.
namespace Rendario.Applications.Common.Omp.Interface
{
    public enum ApertureMechanismId
    {
        C2Aperture,
        ObjectiveAperture
    }
}
