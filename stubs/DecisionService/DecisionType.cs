// Stand-in for the Decision Service's data enums (DecisionService.Data.Enums): the kinds of decision.
namespace DecisionService.Data.Enums
{
    public enum DecisionType
    {
        FoilHole
    }
}
