// Stand-in for the SciencesAppsShared type helpers: inserts or retracts the demo microscope's objective aperture
// (its callers always ignore the mechanism's disabled check, so there is none).
using System.Linq;
using Rendario.Applications.Common.Omp.Interface;

namespace Applications.SciencesAppsShared.Types.Helpers
{
    public class ObjectiveApertureOperator : IObjectiveApertureOperator
    {
        private readonly ApertureMechanism mechanism =
            OmpFactory.Instrument.Column.ApertureMechanisms.First(m => m.Id == ApertureMechanismId.ObjectiveAperture);

        public void IgnoreDisabledCheck()
        {
        }

        public void RetractObjectiveAperture() => mechanism.Retract();

        public void InsertObjectiveAperture(string apertureName) => mechanism.Insert(apertureName);
    }
}
