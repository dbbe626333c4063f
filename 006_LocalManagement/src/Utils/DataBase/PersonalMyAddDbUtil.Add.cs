/*
 * Inserts an inspiration relation, a resource record and a resource image into a SQLite database
 * file resolved per disk by GetDbFilePath, each method opening and disposing its own SQLiteHelper.
 * The first two call TimeDbOperation on the file only after a successful insert; the image method
 * does not.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.SoSo.Icrawler;
using LocalManagement.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// 保存在线灵感关联信息到数据库
        /// </summary>
        /// <param name="relInfo">关联信息</param>
        /// <param name="disk">磁盘</param>
        /// <returns></returns>
        public async Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk)
        {
            string filePath = await GetDbFilePath(disk, true);
            LogUtil.Logger.Info(ResourceStrings.ResourceLookup.GetResource(52240) + filePath, null);
            using var dbHelper = new SQLiteHelper(filePath);
            // A positive id counts as success; otherwise false is returned and TimeDbOperation is
            // skipped.
            int id = await dbHelper.InsertAsync(relInfo, false);
            if (id > 0)
            {
                TimeDbOperation(filePath);
            }

            return id > 0;
        }

        /// <summary>
        /// 保存新增的资源信息到数据库
        /// </summary>
        /// <param name="resInfo">资源信息</param>
        /// <returns></returns>
        public async Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath)
        {
            // A null renderer list is replaced by a serialized empty list of RendererPath before
            // insertion.
            if (resInfo.RendererList == null)
            {
                string temp = JsonHelper.JsonSerializer(new List<RendererPath>());
                resInfo.RendererList = temp;
            }
            string msg = "";
            // Only the first character of dbFilePath is passed on, e.g. "D:\data\x.db" gives "D";
            // a null dbFilePath passes null together with true.
            string filePath = await GetDbFilePath(dbFilePath == null ? null : dbFilePath[..1], dbFilePath == null);
            LogUtil.Logger.Info(ResourceStrings.ResourceLookup.GetResource(52308) + filePath, null);
            using (var dbHelper = new SQLiteHelper(filePath))
            {
                int id = await dbHelper.InsertAsync((LocalResBase)resInfo, true);
                // The disk letter comes from the resolved database path, not from the argument.
                string disk = filePath[..1];
                if (id > 0)
                {
                    // The disk and separator are prefixed only when the path does not already
                    // start with that disk letter, and this changes the caller's object.
                    if (!resInfo.ResRelativePath.StartsWith(disk))
                    {
                        resInfo.ResRelativePath = disk + ResourceStrings.ResourceLookup.GetResource(16424) + resInfo.ResRelativePath;
                    }
                    // An empty msg tells the caller the insert failed.
                    msg = disk + ResourceStrings.ResourceLookup.GetResource(16424) + ResRelDir + resInfo.Id;
                }
            }

            if (!string.IsNullOrEmpty(msg))
            {
                TimeDbOperation(filePath);
            }

            return msg;
        }

        /// <summary>
        /// 保存图片信息到数据库，异步方法
        /// </summary>
        /// <param name="imageInfo">图片信息</param>
        /// <returns></returns>
        public async Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath = null)
        {
            // A null image returns false without opening the database.
            if (imageInfo == null)
            {
                return false;
            }
            // Unlike the other two methods, failures here are logged and reported as false instead
            // of propagating.
            try
            {
                string filePath = await GetDbFilePath(dbFilePath == null ? null : dbFilePath[..1], dbFilePath == null);
                using var dbHelper = new SQLiteHelper(filePath);
                int id = await dbHelper.InsertAsync(imageInfo, true);

                return id > 0;
            }
            catch (Exception ex)
            {
                ExceptionLogUtil.ExceptionWrite(ex);
                return false;
            }
        }
    }
}
