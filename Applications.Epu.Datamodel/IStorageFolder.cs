/*
 * Exposes the path of the session's storage folder.
 */
namespace Applications.Epu.Datamodel
{
    public interface IStorageFolder
    {
        string Path { get; }
    }
}
