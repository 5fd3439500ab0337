// Stand-in for Rendario.Applications.Common.Services (the maker's microscope services): a preset's optics and acquisition settings.
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Services
{
    public class MicroscopeSettings
    {
        public Optics Optics { get; set; } = new Optics();
        public Acquisition Acquisition { get; set; } = new Acquisition();
    }
}
