/*
 * Holds the objective aperture name the user chose, which can be read and written.
 */
namespace Applications.Epu.AutoFunctions.BusinessLogic
{
  public interface IObjectiveApertureSelection
  {
    string UserSelectedObjectiveAperture { get; set; }
  }
}
