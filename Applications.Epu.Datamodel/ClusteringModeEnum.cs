/*
 * Chooses whether target locations are clustered: not at all, or by radius.
 */
namespace Applications.Epu.Datamodel
{
    public enum ClusteringModeEnum
    {
        None,
        ByRadius
    }
}
