  /*
   * Stores a resource's images by recording each one in the database and copying any image from
   * outside the resource root into it. SaveImages builds one FilePathBuilder per image, sharing a
   * NameHolder that carries the root. It inserts the database row first and copies the file
   * afterwards, so a failed copy can remove that row again.
   */
  using PelneZa;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using Caliburn.Micro;
  using PelneZa.Utils;
  using LocalManagement.Models;
  using LocalManagement.Utils.DataBase;
  using Newtonsoft.Json;
  using System.IO;

  namespace LocalManagement.ViewModels.MyAdd.Single
  {
    public partial class SingleAddViewModel : ScreenEx
    {
      public static async Task<bool> SaveImages(IMyAddDb dbUtil, string dbFile, LocalRes resInfo, List<ImageInfo> imageInfos, bool isEditRes, string resRootDir)
      {
        var nameHolder = new NameHolder();
        nameHolder.baseName = resRootDir;
        int count = 0;
        if (isEditRes)
        {
          // When editing, the resource's existing image rows are deleted before the list is
          // re-added.
          await dbUtil.DeleteLocalResImages(resInfo, null);
        }

        foreach (var item in imageInfos)
        {
          var builder = new FilePathBuilder();
          builder.nameHolder = nameHolder;
          builder.folder = item?.ImageUrl;
          if (string.IsNullOrEmpty(builder.folder))
            continue;
          // The field named extension receives the whole file name of the source path. An entry
          // with no file name is skipped.
          builder.extension = Path.GetFileName(builder.folder);
          if (string.IsNullOrEmpty(builder.extension))
            continue;

          builder.fileName = "";
          bool needsCopy = true;
          // Images whose path already starts with the root are kept in place and not copied.
          if (builder.folder.StartsWith(builder.nameHolder.baseName))
          {
            builder.fileName = builder.folder;
            needsCopy = false;
          }
          else
          {
            // The target path is the root combined with the source file name. For example, root
            // D:\res with source C:\pics\a.jpg gives D:\res\a.jpg.
            builder.fileName = dbUtil.NasExecute<string>(new Func<string>(builder.BuildFilePath));
          }

          string tmpFile = "";
          if (dbUtil is EnterpriseMyAddSqLiteDb)
          {
            string baseName = builder.nameHolder.baseName;
            // The stored path is the root without its first two characters, joined with the target
            // file name.
            tmpFile = Path.Combine(baseName.Substring(2, baseName.Length - 2), Path.GetFileName(builder.fileName) ?? "");
          }
          else if (dbUtil is EnterpriseMyAddDbUtil)
          {
            tmpFile = Path.Combine(resInfo.Id, Path.GetFileName(builder.fileName) ?? "");
          }

          var img = new LocalResImg(resInfo.Id, tmpFile, item.IsCover);
          // If the row cannot be added, a tip and a log entry are produced, and no copy is
          // attempted.
          if (!await dbUtil.AddLocalResImage(img, dbFile))
          {
            GlobalInfo.Tip.ShowCenterTip(string.Concat("[", Path.GetFileName(builder.folder), "]"));
            GlobalInfo.Log.Error(string.Concat(new string[] { isEditRes ? "修改资源图片错误：" : "添加资源图片错误：", " - ", ((DataType)resInfo.ResType).ToString(), " - ", item.ImageUrl }), null);
            continue;
          }

          try
          {
            if (needsCopy)
            {
              dbUtil.NasExecute(new Action(builder.CreateFolder));
            }
            count++;
          }
          catch (Exception e)
          {
            // Removes the row just added, identified by img.Id, so the database does not list an
            // image whose copy failed.
            await dbUtil.DeleteLocalResImages(resInfo, img.Id);
            GlobalInfo.Log.Error(string.Concat(new string[] { isEditRes ? "修改资源图片错误：" : "添加资源图片错误：", " - ", ((DataType)resInfo.ResType).ToString(), " - ", item.ImageUrl }), e);
          }
        }

        // Returns true only if at least one image was both recorded and, where needed, copied.
        return count > 0;
      }

      /// <summary>
      /// 资源图片的存储目录
      /// </summary>
      private sealed class NameHolder
      {
        public string baseName;
      }

      /// <summary>
      /// 一张图片从源路径（folder）复制到资源目录下的目标路径（fileName）
      /// </summary>
      private sealed class FilePathBuilder
      {
        public NameHolder nameHolder;
        public string folder;
        public string extension;
        public string fileName;

        internal string BuildFilePath()
        {
          return Path.Combine(nameHolder.baseName, extension);
        }

        internal void CreateFolder()
        {
          Directory.CreateDirectory(Path.GetDirectoryName(fileName));
          // Overwrites any file already at the target path.
          File.Copy(folder, fileName, true);
        }
      }
    }
  }
