using System.Collections.Generic;
using System.IO;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 材质库目录下的各材质库（子目录名）及其文件数
    /// </summary>
    public class Material3DData
    {
        public Dictionary<string, int> MaterialCount { get; } = new Dictionary<string, int>();

        public Material3DData()
        {
            string dir = ApplicationWorker.Storage.Application.MaterialDirectory;
            if (!Directory.Exists(dir))
            {
                return;
            }
            foreach (string library in Directory.GetDirectories(dir))
            {
                MaterialCount[Path.GetFileName(library)] = Directory.GetFiles(library, "*", SearchOption.AllDirectories).Length;
            }
        }
    }
}
