using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;

namespace LocalManagement.Utils
{
    /// <summary>
    /// The file work on the maps (textures) of a copied resource that the chosen copy way asks for.
    /// Re-pointing the map paths inside a .max file is 3ds Max's work and is not done here.
    /// </summary>
    public static class MapsCopyExtensions
    {
        /// <summary>
        /// 按复制贴图方式处理资源目录中的贴图：不复制时删去贴图，打包时把贴图压成一个 zip，
        /// 其余方式把贴图复制到贴图库目录（已有同名文件的不覆盖）
        /// </summary>
        /// <param name="resDir">资源目录</param>
        /// <param name="typeExt">资源源文件的扩展名（如 .max），这类文件不当作贴图</param>
        /// <param name="copyMapsType">复制贴图方式</param>
        /// <param name="textureDir">贴图库目录</param>
        public static void ModifyTxtForType(this string resDir, string typeExt, CopyMapsType copyMapsType, string textureDir)
        {
            if (string.IsNullOrEmpty(resDir) || !Directory.Exists(resDir))
                return;

            var mapExtensions = DataType.Texture.TypeExtensions().Select(t => "." + t).ToList();
            var maps = Directory.GetFiles(resDir, "*", SearchOption.AllDirectories)
                .Where(t => mapExtensions.Contains(Path.GetExtension(t).ToLowerInvariant()))
                .Where(t => !string.Equals(Path.GetExtension(t), typeExt, StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (!maps.Any())
                return;

            switch (copyMapsType)
            {
                case CopyMapsType.DontCopy:
                    maps.ForEach(File.Delete);
                    break;
                case CopyMapsType.CopyZip:
                    var zipFile = Path.Combine(resDir, Path.GetFileName(Path.GetFullPath(resDir).TrimEnd('\\', '/')) + "_maps.zip");
                    IOUtil.ZipCompressDirectory(zipFile, maps.ToArray());
                    maps.ForEach(File.Delete);
                    break;
                default:
                    if (string.IsNullOrEmpty(textureDir))
                        break;
                    Directory.CreateDirectory(textureDir);
                    foreach (var map in maps)
                    {
                        var target = Path.Combine(textureDir, Path.GetFileName(map));
                        if (!File.Exists(target))
                            File.Copy(map, target);
                    }
                    break;
            }
        }
    }
}
