/*
 * Fetches detail data for the resource detail view: file or folder info read through
 * NasUtil.ExecuteTask, and panorama detail that is cached on the ThingInfo after the first
 * successful API call.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DownloadManagement;
using PelneZa;
using LocalManagement.Apis;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using MImageWaterfallView;
using Newtonsoft.Json;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 资源详情
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 获取资源信息
        /// </summary>
        /// <param name="isFolder"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<FileDetailInfo> GetFileDetail(bool isFolder, string path)
        {
            // Hands GetFileInfo to NasUtil.ExecuteTask as a deferred call and awaits the
            // FileDetailInfo it yields.
            return await NasUtil.ExecuteTask(() => GetFileInfo(isFolder, path));
        }

        public static async Task<PanoramaDetailApiInfo> GetPanoramaDetailAsync(ThingInfo resInfo)
        {
            // Requests from the API only while nothing is cached, so later calls for the same
            // resource reuse the stored detail.
            if (resInfo.PanoramaDetail == null)
            {
                var res = await PanoramaApi.GetPanoramaDetailAsync(resInfo.PanoramaUploadId);
                if (res.IsOk)
                {
                    resInfo.PanoramaDetail = res.data;
                }
                else
                {
                    // On failure the cache stays null, so the next call requests again.
                    MessageBox.Show(Strings.DetailViewModel_Failed_to_obtain_panoramic_data_information + res.msg, Strings.Tips);
                }
            }

            // Returns null when the request failed.
            return (PanoramaDetailApiInfo)resInfo.PanoramaDetail;
        }
    }
}
