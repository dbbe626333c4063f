/*
 * Saves a single resource's record and images through the database helper passed in. SaveToDb
 * either updates an existing record or adds a new one, and returns the resource's relative path
 * and database file, or (null, null) on failure. On add, it also passes that path to SaveImages.
 * SaveRelSameBatch checks type, connection, permission, login and busy state, then saves the
 * current images on the NAS task runner while the busy flag and loading indicator are set.
 */
using PelneZa.Enums;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelneZa;
using LocalManagement.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using MImageWaterfallView;
using MImageWaterfallView.Models;
using System.IO;
using Aliyun.OSS;
using PelneZa.Models;
using DownloadManagement;
using Newtonsoft.Json;
using Caliburn.Micro;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    /// <summary>
    /// 资源增加单个方式
    /// </summary>
    public partial class SingleAddViewModel : ScreenEx
    {
        #region 保存资源

        /// <summary>
        /// 保存资源信息，返回资源路径和数据库文件
        /// </summary>
        public static async Task<(string, string)> SaveToDb(IMyAddDb dbUtil, string dbFile, LocalRes resInfo,
            List<LocalManagement.Models.ImageInfo> imageInfos, bool isShowTip, bool isEditRes)
        {
            // Stays empty on edit when dbUtil is neither of the two enterprise helper types
            // checked below.
            string relativePath = "";
            if (isEditRes)
            {
                // On edit, the returned database file replaces the one passed in, and an empty
                // result means the update failed.
                dbFile = await dbUtil.UpdateLocalRes(resInfo);
                if (string.IsNullOrEmpty(dbFile))
                {
                    if (isShowTip)
                    {
                        System.Windows.MessageBox.Show(Application.Current.MainWindow, "资源更新失败", null);
                    }
                    return (null, null);
                }

                if (dbUtil is EnterpriseMyAddSqLiteDb personalDbUtil)
                {
                    // Joins the first two characters of the stored relative path with the helper's
                    // resource directory, then adds the resource Id as the last segment.
                    relativePath = Path.Combine(resInfo.ResRelativePath?.Substring(0, 2) + personalDbUtil.ResRelDir, resInfo.Id);
                }
                else if (dbUtil is EnterpriseMyAddDbUtil)
                {
                    relativePath = Path.Combine(GlobalCache.EnterpriseResDir, "Res", resInfo.Id);
                }
            }
            else
            {
                // On add, the helper returns the new resource's relative path, and an empty result
                // means the insert failed.
                relativePath = await dbUtil.AddLocalRes(resInfo, dbFile);
                if (string.IsNullOrEmpty(relativePath))
                {
                    if (isShowTip)
                    {
                        System.Windows.MessageBox.Show(Application.Current.MainWindow, "资源添加失败", null);
                    }
                    return (null, null);
                }

                Console.WriteLine(relativePath);
                // Images are saved only for newly added resources, not on edit.
                await SaveImages(dbUtil, dbFile, resInfo, imageInfos, false, relativePath);
            }

            return (relativePath, dbFile);
        }

        #endregion

        #region 保存绑定的资源

        /// <summary>
        /// 同一批次的是否已关联
        /// </summary>
        public async void SaveRelSameBatch(bool isRelated)
        {
            if (DataType == DataType.SearchRes)
            {
                ShowMessage("当前类型不支持添加");
                return;
            }

            if (isRelated && DataType == DataType.Video)
            {
                ShowMessage("视频不支持关联");
                return;
            }

            if (!GlobalCache.IsSuccessConnectNas(this))
            {
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
            {
                return;
            }

            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }

            // An upload in progress blocks only relating saves, while plain saves continue to the
            // busy check.
            if (IsUploading && isRelated)
            {
                ShowMessage("正在处理中，请稍后");
                return;
            }

            if (GetIsBusy())
            {
                ShowMessage("正在保存，请稍后");
                return;
            }

            // The busy flag is set before any awaited work, so a second call is turned away by the
            // check above.
            SetIsBusy(true);
            ShowLoadingStateOnWin(true);
            // The first await yields the inner task from the lambda, and the second waits for it,
            // so busy and loading are cleared only after the images are saved.
            await await NasUtil.ExecuteTask<Task>(
                async () =>
                {
                    var ds = await SaveImages(DbUtil, DbFile, ResInfo, ImageInfos,
                        DataType == DataType.SearchRes, AuthorId);
                    if (isRelated)
                    {
                        // Hides the loading indicator before the success message so the message is
                        // not covered.
                        ShowLoadingStateOnWin(false);
                        ShowMessage("关联成功");
                    }
                });
            SetIsBusy(false);
            ShowLoadingStateOnWin(false);
        }

        #endregion
    }
}
