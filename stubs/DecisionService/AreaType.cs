// Stand-in for the Decision Service's data enums (DecisionService.Data.Enums): the kinds of area a decision is about.
namespace DecisionService.Data.Enums
{
    public enum AreaType
    {
        GridSquare
    }
}
