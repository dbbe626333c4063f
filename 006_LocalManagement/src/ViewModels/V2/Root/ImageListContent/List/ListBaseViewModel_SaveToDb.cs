/*
 * Saves a batch of picture paths as one new album record, pushes it for sync, then refreshes the
 * list and reports success. The record gets a fresh GUID name, a URL under the database's resource
 * directory and the first picture's extension, and the first picture becomes its cover. Each stage
 * quietly stops at an empty list, an empty returned URL or a failed push.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel
    {
        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions.
        /// </summary>
        async void SaveToDbAsyncVoid(List<string> pictureList, DataType dataType)
        {
            if (!pictureList.Any())
            {
                return;
            }
            //保存到数据库
            string pictureName = Guid.NewGuid().ToString("N");

            var helper = new MyAddDbUtil(false).Db;

            var dbFilePath = (await helper.GetDbFilePath(null, true));//数据库文件

            // Format "N" drops hyphens, so a ResRelDir of "res" yields "res/" plus 32 hex digits.
            string url = string.Concat(helper.ResRelDir, "/", pictureName);

            string imageExt = System.IO.Path.GetExtension(pictureList.First());

            var dataTypeContentPanel = GlobalCache.GetDataTypeContentPanel(dataType);
            // -1 stands for no selected classify node when any link in this chain is null.
            int treeNodeId = dataTypeContentPanel?.ClassifyContent?.MyAddClassifyViewModel?.GetSelectNode()?.Id ?? -1;

            LocalRes entity = new LocalRes(pictureName, imageExt, dataType, treeNodeId, url, null);
            var imageInfoList = new List<ImageInfo>(pictureList.Select(o => new ImageInfo(o)));//图片张数
            imageInfoList.First().IsCover = true;//封面

            (string resUrl, _) = await SingleAddViewModel.SaveToDb(helper, dbFilePath, entity, imageInfoList, true, false);
            // An empty URL means nothing was stored, so nothing is pushed or shown.
            if (string.IsNullOrEmpty(resUrl))
            {
                return;
            }

            bool isSuccess = await SyncResUtil.PushResInfo(false, entity, imageInfoList, resUrl, true);
            if (!isSuccess)
            {
                return;
            }

            // This uses the view model's own DataType property, not the dataType argument.
            var contentPanel = GlobalCache.GetDataTypeContentPanel(DataType);
            if (contentPanel != null)
            {
                contentPanel.Refresh(true, true);
            }
            ShowMessage("图集添加成功！");
        }
    }
}
