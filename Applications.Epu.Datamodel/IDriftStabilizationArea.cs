/*
 * Marker interface for a drift stabilization area; it declares no members.
 */
namespace Applications.Epu.Datamodel
{
    public interface IDriftStabilizationArea
    {
    }
}
