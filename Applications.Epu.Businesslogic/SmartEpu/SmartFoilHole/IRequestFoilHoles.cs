/*
 * Chain step that requests foil holes and returns a handler with the raw selection string.
 */
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IRequestFoilHoles
    {
        Task<(IHandleFoilHoleSelection handleSelection, string selectedFoilHoles)> RequestFoilHoles();
    }
}
