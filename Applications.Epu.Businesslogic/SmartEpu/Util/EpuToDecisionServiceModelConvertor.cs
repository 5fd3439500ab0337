/*
 * Maps the EPU grid type to the Decision Service's own grid type enum.
 */
using Applications.Epu.Datamodel;

namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    public static class EpuToDecisionServiceModelConvertor
    {
        /// <summary>
        /// Only HexagonalGrid maps to Hexagonal; SquareGrid, and any other value, maps to Square.
        /// </summary>
        public static global::DecisionService.Data.Enums.GridType Convert(GridType gridType) =>
            gridType == GridType.HexagonalGrid
                ? global::DecisionService.Data.Enums.GridType.Hexagonal
                : global::DecisionService.Data.Enums.GridType.Square;
    }
}
