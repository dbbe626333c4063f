using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    /// <summary>
    /// Members that CopyFiles (.CopyFiles) and SaveRelSameBatch (.SaveToDb) call and that no piece defines,
    /// written from those callers.
    /// </summary>
    public partial class SingleAddViewModel : ScreenEx
    {
        #region 保存绑定的资源（SaveRelSameBatch 读取的状态）

        /// <summary>
        /// 资源库
        /// </summary>
        public IMyAddDb DbUtil { get; set; }

        /// <summary>
        /// 资源库文件
        /// </summary>
        public string DbFile { get; set; }

        /// <summary>
        /// 要关联图片的资源
        /// </summary>
        public LocalRes ResInfo { get; set; }

        /// <summary>
        /// 资源图片
        /// </summary>
        public List<ImageInfo> ImageInfos { get; set; }

        /// <summary>
        /// 资源根目录
        /// </summary>
        public string AuthorId { get; set; }

        /// <summary>
        /// 是否正在上传
        /// </summary>
        public static bool IsUploading { get; set; }

        private bool GetIsBusy() => IsBusy;

        private void SetIsBusy(bool value) => IsBusy = value;

        private void ShowLoadingStateOnWin(bool isShow)
        {
            if (isShow)
            {
                ShowLoading("");
            }
            else
            {
                GlobalInfo.Tip.ShowProgressBar(false);
            }
        }

        #endregion

        /// <summary>
        /// 解压后的内容只在一个子目录中时，把它移到父目录，再按复制贴图方式处理
        /// </summary>
        private static void CopyCompressedSubDirToParent(string dir, string typeExt, CopyMapsType copyMapsType, string textureDir)
        {
            var subDirs = Directory.GetDirectories(dir);
            if (subDirs.Length == 1 && !Directory.GetFiles(dir).Any())
            {
                subDirs[0].CopyDirectory(dir, null, null);
                Directory.Delete(subDirs[0], true);
            }
            dir.ModifyTxtForType(typeExt, copyMapsType, textureDir);
        }
    }
}
