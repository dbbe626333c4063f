using System.Collections.Generic;
using System.IO;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// The file work RemoveRendererToRes (RightMenuViewModel.RemoveRenderer) hands off to a pool thread.
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 删除渲染器解压出的文件（压缩包已从列表中去掉）
        /// </summary>
        private static void DeleteFileList(List<string> files)
        {
            foreach (var file in files)
            {
                FileUtil.TryDeleteFile(file, true, true);
            }
        }

        /// <summary>
        /// 在线资源：压缩包在时删除解压出的文件夹，只留压缩包
        /// </summary>
        private static void DeleteOnlineRendererFolder(string folderPath, string packagePath)
        {
            if (!File.Exists(packagePath))
            {
                return;
            }
            FileUtil.TryDeleteDirectory(folderPath, true, true);
        }
    }
}
