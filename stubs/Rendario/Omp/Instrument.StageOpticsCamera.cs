// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the demo
// microscope's stage, the optics currently set on its column, its camera and its stored presets.
using System.Collections.Generic;
using Rendario.Applications.Common.Services;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Omp.Interface
{
    public partial class Instrument
    {
        public Instrument()
        {
            Camera = new Camera("DemoCamera") { StagePosition = () => Stage.Position };
            foreach (var preset in new[] { "Atlas", "Data Acquisition", "Orig", "Relax" })
            {
                Presets[preset] = new MicroscopeSettings();
            }
        }

        public InstrumentStage Stage { get; } = new InstrumentStage();

        public Optics CurrentOptics { get; set; } = new Optics();

        public Camera Camera { get; }

        /// <summary>The presets (named optics and acquisition settings): the demo microscope comes with plain ones.</summary>
        public IDictionary<string, MicroscopeSettings> Presets { get; } = new Dictionary<string, MicroscopeSettings>();
    }
}
