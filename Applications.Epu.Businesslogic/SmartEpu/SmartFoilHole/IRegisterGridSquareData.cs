/*
 * Chain step that registers the grid square and yields the finalization step.
 */
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IRegisterGridSquareData
    {
        Task<IFinalizePreparation> RegisterGridSquare();
    }
}
