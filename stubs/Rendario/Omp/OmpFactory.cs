// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): entry to the one
// demo microscope that every service of this program acts on.
namespace Rendario.Applications.Common.Omp.Interface
{
    public static class OmpFactory
    {
        public static Instrument Instrument { get; } = new Instrument();
    }
}
