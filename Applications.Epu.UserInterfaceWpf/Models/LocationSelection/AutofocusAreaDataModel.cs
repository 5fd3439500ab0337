/*
 * Wraps an IAutoFunctionArea so that reading or setting Recurrence, RecurrenceDistance, FocusWith
 * or UseAutoStigmate reads or writes the wrapped area directly, with no copy held here. It also
 * supplies the string choices for recurrence and focus method.
 */
using System.Collections.Generic;
using Applications.Epu.Datamodel;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using Rendario.Applications.Common.Types;

namespace Applications.Epu.UserInterfaceWpf.Models.LocationSelection
{
    public class AutofocusAreaDataModel
    {
        /// <summary>
        /// Static, so one list is shared by every instance; the Recurrence setter passes any string
        /// through without checking it against this list.
        /// </summary>
        public static readonly IList<string> AvailableRecurrenceOptions = new List<string>
        {
            "Always",
            "AfterDistance",
            "Never"
        };

        public AutofocusAreaDataModel([NotNull] IAutoFunctionArea autoFunctionAreaParam)
        {
            // Checked before storing because every property dereferences the wrapped area.
            Guard.ArgumentNotNull(autoFunctionAreaParam, nameof(autoFunctionAreaParam));
            this.autoFunctionArea = autoFunctionAreaParam;
            // Unlike the recurrence list, this list belongs to each instance and can be replaced
            // through the internal setter.
            AvailableFocusUsingOptions = new List<string> {"ObjectiveLens", "FocusWithZStage"};
        }

        public string Recurrence
        {
            get { return this.autoFunctionArea.Recurrence; }
            set { this.autoFunctionArea.Recurrence = value; }
        }

        public double RecurrenceDistance
        {
            get { return this.autoFunctionArea.RecurrenceDistance; }
            set { this.autoFunctionArea.RecurrenceDistance = value; }
        }

        public string FocusWith
        {
            get { return this.autoFunctionArea.FocusWith; }
            set { this.autoFunctionArea.FocusWith = value; }
        }

        public bool UseAutoStigmate
        {
            get { return this.autoFunctionArea.UseAutoStigmate; }
            set { this.autoFunctionArea.UseAutoStigmate = value; }
        }

        public IEnumerable<string> AvailableFocusUsingOptions { get; internal set; }

        private readonly IAutoFunctionArea autoFunctionArea;
    }
}
