// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): a stage position (metres, radians).
namespace ToolReadiness.Shared.Models
{
    public class Position
    {
        public double? X { get; set; }
        public double? Y { get; set; }
        public double? Z { get; set; }
        public double? A { get; set; }
        public double? B { get; set; }

        public override string ToString() => $"({X}, {Y}, {Z}, {A}, {B})";
    }
}
