/*
 * The two grid layouts a sample can have; SquareGrid is the default value.
 */
namespace Applications.Epu.Datamodel
{
    public enum GridType
    {
        SquareGrid,
        HexagonalGrid
    }
}
