/*
 * Settable target location; its recommendation flag starts null.
 */
namespace Applications.Epu.Datamodel
{
    public class TargetLocation : ITargetLocation
    {
        public int Id { get; set; }
        public bool? IsRecommendedSelection { get; set; }
    }
}
