/*
 * Holds the aperture name the user picked, as a settable string.
 */
namespace Applications.Epu.AutoFunctions.BusinessLogic;

public class ObjectiveApertureSelection : IObjectiveApertureSelection
{
    public string UserSelectedObjectiveAperture { get; set; }
}
