// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the state of an
// aperture mechanism (Unknown: not usable).
namespace Rendario.Applications.Common.Omp.Interface
{
    public enum ApertureMechanismState
    {
        Unknown,
        Retracted,
        Inserted
    }
}
