/*
 * Last chain step: applies a received string of selected foil holes.
 */
namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IHandleFoilHoleSelection
    {
        void UpdateSelectedFoilHoles(string selectedFoilHoles);
    }
}
