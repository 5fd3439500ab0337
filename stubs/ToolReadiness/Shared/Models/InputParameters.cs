// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): the input of an alignment request.
namespace ToolReadiness.Shared.Models
{
    public class InputParameters
    {
        public bool LeaveColumnValvesOpen { get; set; }
        public Position VacuumPosition { get; set; }
        public Position SitePosition { get; set; }

        public override string ToString() =>
            $"LeaveColumnValvesOpen: {LeaveColumnValvesOpen}, VacuumPosition: {VacuumPosition}, SitePosition: {SitePosition}";
    }
}
