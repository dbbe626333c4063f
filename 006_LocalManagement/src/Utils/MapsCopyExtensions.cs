// Stand-in: re-pointing the maps (textures) of a copied 3ds Max resource is the host program's
// work, which is not here. ModifyTxtForType leaves the copied folder as it is.
using PelneZa;

namespace LocalManagement.Utils
{
    public static class MapsCopyExtensions
    {
        /// <summary>
        /// 按复制贴图方式处理资源目录中的贴图（替身：不做处理）
        /// </summary>
        public static void ModifyTxtForType(this string resDir, string typeExt, CopyMapsType copyMapsType, string textureDir)
        {
        }
    }
}
