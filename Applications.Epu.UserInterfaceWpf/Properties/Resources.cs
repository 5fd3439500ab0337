/*
 * Fixed English texts shown by the hole selection screen. As internal const strings they are
 * visible only inside this assembly, and each use gets its own copy of the text at compile time.
 */
namespace Applications.Epu.UserInterfaceWpf.Properties
{
    /// <summary>The texts the hole selection screen shows to the operator.</summary>
    internal static class Resources
    {
        internal const string HoleSelection_SmartFilter_TooltipDescription = "Let the Smart Filter select the foil holes most likely to give good data.";
        internal const string HoleSelection_SmartFilter_PrepareAllRunning = "The Smart Filter is not available while the grid squares are being prepared.";
        internal const string LocationSelection_NoSquareSelected_Message = "No grid square is selected. Select a grid square before acquiring an image.";
        /// <summary>
        /// This title and the content below form one prompt, whose closing question expects a yes
        /// or no answer.
        /// </summary>
        internal const string CalibrationNeededUserInteractionTitle = "I0 calibration needed";
        internal const string CalibrationNeededUserInteractionContent = "There is no I0 (vacuum intensity) calibration for these settings, so the ice filter may be wrong. Continue without calibration?";
        /// <summary>
        /// Paired with the redo content below, which asks for confirmation before the current
        /// preparation results are replaced.
        /// </summary>
        internal const string RedoPreparationConfirmationDialog_Title = "Redo preparation";
        internal const string RedoConfirmationDialog_Content = "Redoing the preparation replaces the current preparation results of the grid squares. Continue?";
    }
}
