// Stand-in for the Decision Service's data enums (DecisionService.Data.Enums): the grid type of a session's sample.
namespace DecisionService.Data.Enums
{
    public enum GridType
    {
        Square,
        Hexagonal
    }
}
