/*
 * Opens one local image file: it checks the path, sends it as the sole entry of an "imgSrcLst"
 * list through the web-access request, then publishes a menu-info message on the UI thread with
 * the returned data and the path. The finally block clears the global loading flag on every exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        /// <summary>
        /// 直接打开图片
        /// </summary>
        public async void OpenWithImage(string imageUrl)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return;
                }
                // Missing files return silently, before the loading flag is raised or any request
                // is sent.
                if (!File.Exists(imageUrl))
                {
                    return;
                }

                GlobalDataDefine.GlobalShowLoad = true;
                var queryVm = new Dictionary<string, List<string>> { { "imgSrcLst", new List<string> { imageUrl } } };

                //打开图片
                var getDataResult = await Task.Run(async () =>

                {
                    // The request runs on a thread-pool task, so awaiting it keeps the calling
                    // thread free.
                    return await GetWebAccess().RequestExecAsync<ResLstDto>("EyhentaiInit", queryVm);
                });

                if (!getDataResult.IsOk)
                {
                    // A failed result shows its message and skips publishing.
                    GlobalDataDefine.GlobalShowMsg = getDataResult.msg;
                    return;
                }

                #region 左侧菜单的初始化
                var vm = new MainShowMenuControlInfo();
                vm.HomeMenuType = HomeMenuType.首页内容;
                vm.Htmlcontent = "";
                vm.SelData = this.DataType;
                vm.SortEntity = getDataResult.data;
                vm.IsLocalType = true;
                vm.TagInfo = imageUrl;
                await EventAggregator.PublishOnUIThreadAsync(vm);
                #endregion
            }
            catch (Exception ex)
            {
                // The method is async void, so no caller can observe exceptions; they are logged
                // here.
                LogHelper.NormalLogAsync("查看图片出错：", ex);
            }
            finally
            {
                GlobalDataDefine.GlobalShowLoad = false;
            }
        }
    }
}
