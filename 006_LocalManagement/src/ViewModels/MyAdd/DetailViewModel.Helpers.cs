using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Single;
using LocalManagement.Views.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// Members the detail pieces call that no piece defines, written from those callers.
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 文件或文件夹的详情
        /// </summary>
        private FileDetailInfo GetFileInfo(bool isFolder, string path)
        {
            var info = new FileDetailInfo();
            info.Path = path;
            info.Name = Path.GetFileName(path);
            info.IsFolder = Directory.Exists(path);
            info.Icon = RendererInfo.GetFileExtImage(path, ResInfo.DataType);
            if (info.IsFolder)
            {
                info.LastWriteTime = Directory.GetLastWriteTime(path).ToString("yyyy-MM-dd HH:mm:ss");
                return info;
            }

            info.Type = Path.GetExtension(path);
            info.LastWriteTime = File.GetLastWriteTime(path).ToString("yyyy-MM-dd HH:mm:ss");
            info.IsMaxFile = string.Equals(info.Type, ".max", StringComparison.OrdinalIgnoreCase);
            if (info.IsMaxFile)
            {
                info.Version = new PathInfo(path, new DependNetLib.MaxAnalyze().GetMaxFileInfo(path)).MaxVersion;
            }
            return info;
        }

        /// <summary>
        /// 全屏查看资源图片
        /// </summary>
        private void ShowFullScreenPictureCarouselByMouseDoubleClick(object sender, ThingInfo resInfo)
        {
            new BigPictureView(resInfo, SelImageItem).Show();
        }

        /// <summary>
        /// 用外部程序打开的文件（在网络存储上按文件名查找）
        /// </summary>
        private sealed class FileSelection
        {
            public string Keyword;

            public bool MatchesKeyword(string file)
            {
                return string.Equals(Path.GetFileName(file), Path.GetFileName(Keyword), StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// 在资源管理器中选中的文件（在网络存储上按文件名查找）
        /// </summary>
        private sealed class ClassifyContext
        {
            public string Text;

            public bool MatchesText(string file)
            {
                return string.Equals(Path.GetFileName(file), Path.GetFileName(Text), StringComparison.OrdinalIgnoreCase);
            }

            public void ProcessText()
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return;
                }
                Process.Start("explorer", "/select,\"" + Text + "\"");
            }
        }
    }
}
