// Stand-in for the SciencesAppsShared type helpers: inserts or retracts the demo microscope's objective aperture;
// refuses while the mechanism is not usable (state Unknown) unless told to ignore that.
using System;
using System.Linq;
using Rendario.Applications.Common.Omp.Interface;

namespace Applications.SciencesAppsShared.Types.Helpers
{
    public class ObjectiveApertureOperator : IObjectiveApertureOperator
    {
        private readonly ApertureMechanism mechanism =
            OmpFactory.Instrument.Column.ApertureMechanisms.First(m => m.Id == ApertureMechanismId.ObjectiveAperture);

        private bool ignoreDisabledCheck;

        public void IgnoreDisabledCheck() => ignoreDisabledCheck = true;

        public void RetractObjectiveAperture()
        {
            CheckEnabled();
            mechanism.Retract();
        }

        public void InsertObjectiveAperture(string apertureName)
        {
            CheckEnabled();
            mechanism.Insert(apertureName);
        }

        private void CheckEnabled()
        {
            if (!ignoreDisabledCheck && mechanism.State == ApertureMechanismState.Unknown)
            {
                throw new InvalidOperationException("The objective aperture mechanism is not usable.");
            }
        }
    }
}
