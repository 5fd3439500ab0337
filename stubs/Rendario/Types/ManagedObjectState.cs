// Stand-in for Rendario.Applications.Common.Types (the maker's common types): the acquisition state of a managed object.
namespace Rendario.Applications.Common.Types
{
    public enum ManagedObjectState
    {
        Pending,
        Completed
    }
}
