/*
 * Builds the detail view's two lists of file rows for ResInfo, split by whether each field is
 * configured for its data type, then appends studio, series and, for comic or video content
 * panels, volume rows. Each row comes from GetFileDetailInfo, which runs a lookup through
 * NasUtil.ExecuteTask and falls back to the raw string as its path. GetPanoramaDetail caches
 * panorama data on the ThingInfo itself, and Refresh opens the add screen for the current data
 * type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Apis;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.MyAdd;
using PelneZa;
using PelneZa.Apis;
using PelneZa.Apis.Vod;
using PelneZa.Enums;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        private async void Init()
        {
            ExistFolders = new ObservableCollection<FileDetailInfo>();
            NotExistFolder = new ObservableCollection<FileDetailInfo>();

            var exists = new List<string>();
            var notExists = new List<string>();

            // Only data types in DataInfoList use the configured field split; for any other type
            // every field from GetFields goes to the not-exist list, so ExistFolders gets no field
            // rows.
            if (DataInfoList.Contains(ResInfo.DataType))
            {
                exists.AddRange(Utils.GetFields(ResInfo, GlobalCache.Settings.InfoFieldSetting.GetDataTypeInfoSetting(ResInfo.DataType)));
                notExists.AddRange(Utils.GetAllFields(ResInfo)?.Where(x => !exists.Contains(x)));
            }
            else
            {
                notExists.AddRange(Utils.GetFields(ResInfo));
            }

            // Rows are awaited one at a time, so both collections keep the order of exists and
            // notExists.
            foreach (var s in exists)
            {
                FileDetailInfo fileDetailInfo = await GetFileDetailInfo(false, ResInfo.GetField(s));
                fileDetailInfo.Title = $"{ResInfo.GetDescription(s)}:";
                ExistFolders.Add(fileDetailInfo);
            }

            foreach (var s in notExists)
            {
                FileDetailInfo fileDetailInfo = await GetFileDetailInfo(false, ResInfo.GetField(s));
                fileDetailInfo.Title = $"{ResInfo.GetDescription(s)}:";
                NotExistFolder.Add(fileDetailInfo);
            }

            // This label string is passed as a path; when no file matches it, GetFileDetailInfo
            // keeps the string as Path, so the row carries the label text itself.
            ExistFolders.Add(await GetFileDetailInfo(false, "发行商: " + ResInfo.Studio.Name ?? ""));

            // Only the first folder's name is used as the series value; with no folders an empty
            // series row goes to the not-exist list.
            if (Folders.Count > 0)
            {
                ExistFolders.Add(await GetFileDetailInfo(false, "系列: " + Folders[0].Name));
            }
            else
            {
                NotExistFolder.Add(await GetFileDetailInfo(false, "系列: "));
            }

            Content = GlobalCache.GetDataTypeContentPanel(ResInfo.DataType);

            if (Content != null)
            {
                Content.ResInfo = ResInfo;
            }

            // Matches on the runtime type of Content; a null Content matches no case and adds no
            // volume row.
            switch (Content)
            {
                case ContentComicViewModel c:
                    ExistFolders.Add(await GetFileDetailInfo(false, "卷: " + c.VideoInfo.Actor));
                    break;
                case ContentVedioViewModel c:
                    ExistFolders.Add(await GetFileDetailInfo(false, "卷: " + c.VideoInfo.Actor));
                    break;
            }
        }

        /// <summary>
        /// isFolder picks a folder or file lookup; on a hit the row gets the full name, a formatted
        /// size (empty when the size is zero) and the modify time as year-month-day
        /// hour:minute:second.
        /// </summary>
        private async Task<FileDetailInfo> GetFileDetailInfo(bool isFolder, string path)
        {
            return await NasUtil.ExecuteTask<FileDetailInfo>(() =>
            {
                var fileDetailInfo = new FileDetailInfo();

                if (isFolder)
                {
                    var folderInfo = NasUtil.GetFolder(path);
                    if (folderInfo != null)
                    {
                        fileDetailInfo.Path = folderInfo.FullName;
                        fileDetailInfo.IsFile = false;

                        fileDetailInfo.Size = folderInfo.Size > 0 ? Utils.GetFileSize(folderInfo.Size) : "";
                        fileDetailInfo.LastModifyTime = NasUtil.GetForderLastModifyTime(folderInfo).ToString("yyyy-MM-dd HH:mm:ss");

                        return fileDetailInfo;
                    }
                }
                else
                {
                    var fileInfo = NasUtil.CheckFileExists(path);

                    if (fileInfo != null)
                    {
                        fileDetailInfo.Path = fileInfo.FullName;
                        fileDetailInfo.IsFile = true;

                        fileDetailInfo.Size = fileInfo.Length > 0 ? Utils.GetFileSize(fileInfo.Length) : "";
                        fileDetailInfo.LastModifyTime = NasUtil.GetFileLastModifyTime(fileInfo).ToString("yyyy-MM-dd HH:mm:ss");

                        return fileDetailInfo;
                    }
                }

                // Reached when the lookup returns null: only Path is set, to the input string, and
                // IsFile, Size and LastModifyTime keep their defaults.
                fileDetailInfo.Path = path;
                return fileDetailInfo;
            });
        }

        public async Task<PanoramaDetailApiInfo> GetPanoramaDetail(ThingInfo resInfo)
        {
            // The result is stored on resInfo, so the API is called only while PanoramaDetail is
            // null; after a failed call it stays null and the next call tries again.
            if (resInfo.PanoramaDetail is null)
            {
                var result = await PanoramaApi.GetPanoramaDetailAsync(resInfo.PanoramaUploadId);
                if (result.IsOk)
                {
                    resInfo.PanoramaDetail = result.data;
                }
                else
                {
                    Logger.Instance.Error($"异常:{result.msg}", null);
                }
            }
            return resInfo.PanoramaDetail;
        }

        public async void Refresh()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo1);

            // With no content panel for this data type, a file is added first and a 500 ms pause
            // follows before the add screen opens.
            if (GlobalCache.GetDataTypeContentPanel(ResInfo.DataType) == null)
            {
                await NasUtil.AddFileAsync(ResInfo.DataType, LocalPageType.详情页, null, null);
                await Task.Delay(500);
            }

            await AddMainViewModel.Show(ResInfo.DataType);
        }
    }
}
