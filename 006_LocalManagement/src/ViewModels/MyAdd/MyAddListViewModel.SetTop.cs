using DownloadManagement;
using DownloadManagement.BlockHelper;
using PelneZa;
using PelneZa.Models.DataBase;
using Newtonsoft.Json;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Filter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        #region 事件处理

        private void BeginServerDownload(ServerDownloadFile e)
        {
            // Captured before scheduling so the queued work keeps these values whatever later
            // happens to e.
            var llId = e.Id;
            var resPath = e.SavePath;
            // The id goes in as the task state and is unboxed with (int)o. Running on
            // taskScheduler keeps the list changes on the scheduler it captured.
            Task.Factory.StartNew(o =>
                {
                    var download = Items.FirstOrDefault(s => s.ResApiInfo.ll_id == (int) o);
                    // No item with that id means the event is ignored.
                    if (download != null)
                        download.ResPath = resPath;
                }, llId, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// message is not used here; only the id picks the item to remove.
        /// </summary>
        private void BeginItemTask(int llId, string message)
        {
            Task.Factory.StartNew(o =>
                {
                    var thing = Items.FirstOrDefault(s => s.ResApiInfo.ll_id == (int) o);
                    if (thing != null)
                        Items.Remove(thing);
                }, llId, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        #endregion

        #region 右键菜单

        /// <summary>
        /// 取消素材置顶
        /// </summary>
        /// <param name="thingInfo"></param>
        public void CancelSetTopRes(ThingInfo thingInfo)
        {
            RightMenuViewModel.DoCancelSetTopRes(thingInfo);
        }

        /// <summary>
        /// 素材置顶
        /// </summary>
        /// <param name="thingInfo"></param>
        public async void SetTopRes(ThingInfo thingInfo)
        {
            // Awaited on the caller's thread: the pin moves the item in the bound Items.
            await RightMenuViewModel.DoSetTopRes(thingInfo);
        }

        #endregion
    }
}
