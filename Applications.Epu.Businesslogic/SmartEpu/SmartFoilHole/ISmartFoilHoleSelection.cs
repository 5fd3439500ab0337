/*
 * Entry to the selection chain: Initialize starts it for a grid square, and the other members
 * finalize the run or report outcomes.
 */
using Applications.Epu.Datamodel;
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface ISmartFoilHoleSelection
    {
        Task<IRegisterAtlasImage> Initialize(IGridSquare gridSquare);

        Task FinalizeFoilHoleSelection();

        bool NoFoilHoleSelected();

        bool IsSmartFilterTimedOut();
    }
}
