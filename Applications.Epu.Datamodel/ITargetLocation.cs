/*
 * A target location with its id and a recommendation flag that stays null until set.
 */
namespace Applications.Epu.Datamodel
{
    public interface ITargetLocation
    {
        int Id { get; }
        bool? IsRecommendedSelection { get; set; }
    }
}
