/*
 * Pairs a newly created storage entry with the storage provider returned alongside it.
 */
namespace PortableStorage.Providers;

public class CreateStorageResult
{
    public StorageEntryBase Entry { get; set; }

    public IStorageProvider Storage { get; set; }
}
