/*
 * Checks that AutofocusAreaDataModel shows the settings of the AutoFunctionArea it is built from,
 * and that setting its properties writes through to that same area.
 */
using Applications.Epu.Datamodel;
using Applications.Epu.UserInterfaceWpf.Models.LocationSelection;
using Xunit;

namespace Tests.UserInterfaceWpf
{
    public class AutofocusAreaDataModelTests
    {
        [Fact]
        public void ReadsAndWritesTheAreaSettings()
        {
            var area = new AutoFunctionArea { Recurrence = "Always", FocusWith = "ObjectiveLens" };
            var model = new AutofocusAreaDataModel(area);
            Assert.Equal("Always", model.Recurrence);
            Assert.Equal("ObjectiveLens", model.FocusWith);

            model.Recurrence = "AfterDistance";
            model.RecurrenceDistance = 25.0;
            model.FocusWith = "FocusWithZStage";
            model.UseAutoStigmate = true;

            // A single tuple checks all four settings on both the area and the model, so a setter
            // that updated only one side fails.
            var expected = ("AfterDistance", 25.0, "FocusWithZStage", true);
            Assert.Equal(expected, (area.Recurrence, area.RecurrenceDistance, area.FocusWith, area.UseAutoStigmate));
            Assert.Equal(expected, (model.Recurrence, model.RecurrenceDistance, model.FocusWith, model.UseAutoStigmate));
        }
    }
}
