namespace PortableStorage
{
    /// <summary>
    /// Storage entry
    /// </summary>
    public class StorageEntry : StorageEntryBase
    {
    }
}
