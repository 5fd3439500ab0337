/*
 * Read-only access to the current EPU session; EpuDataService leaves it null until it is set.
 */
namespace Applications.Epu.Datamodel
{
    public interface IEpuDataService
    {
        IEpuSession CurrentSession { get; }
    }
}
