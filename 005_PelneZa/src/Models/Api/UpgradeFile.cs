/*
 * One upgrade file's download URL, target path, hash and size, stored as a long.
 */
namespace PelneZa.Models.Api
{
    public class UpgradeFile
    {
        public string file_url { get; set; }
        public string file_path { get; set; }
        public string file_hash { get; set; }
        public long file_size { get; set; }
    }
}
