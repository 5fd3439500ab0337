/*
 * Settable storage folder path, null until set.
 */
namespace Applications.Epu.Datamodel
{
    public class StorageFolder : IStorageFolder
    {
        public string Path { get; set; }
    }
}
