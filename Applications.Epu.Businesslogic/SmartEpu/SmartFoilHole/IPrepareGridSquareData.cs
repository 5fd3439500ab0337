/*
 * Chain step that prepares grid-square data and yields the step that registers it.
 */
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IPrepareGridSquareData
    {
        Task<IRegisterGridSquareData> PrepareGridSquareData();
    }
}
