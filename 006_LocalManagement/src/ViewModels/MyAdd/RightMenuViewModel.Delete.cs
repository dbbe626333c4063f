/*
 * Deletes the selected resources after a permission check and a user confirmation. The work runs
 * on a thread-pool thread, and each item goes through up to three steps: the remote delete API,
 * then the local database record, then the local folder. A step that fails skips the remaining
 * steps for that item only. The loop then moves on to the next item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Controls;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Utils;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public override async void Delete()
        {
            //隐藏批量修改菜单
            IsShowMultipleMenu = false;

            // Returns without prompting when the permission check fails.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
                return;

            var b = GlobalInfo.Tip.ShowDialog("确认要删除此资源？", "", "确认", "取消", null);
            if (!b)
                return;

            // The loop runs off the calling thread, and Delete resumes only after every item has
            // been processed.
            await Task.Run(() => DeleteLocalResAsync(ResInfos));
        }

        private static async Task DeleteLocalResAsync(List<ThingInfo> thingInfos)
        {
            //调用资源删除接口
            var adb = new MyAddDbUtil(false);

            foreach (var thingInfo in thingInfos)
            {
                var api = MyAddApi.GetMyAddApi();
                var result = await api.DeleteLocalResAsync(thingInfo.ResApiInfo.ll_id.ToString());
                // If the API call fails, the item's database row and files stay untouched.
                if (!result.IsOk)
                    continue;

                if (!thingInfo.IsHaveSourceFile)
                    continue;

                //删除数据库信息
                var r = await adb.Db.DeleteLocalRes(thingInfo.ResDetailInfo);
                // The folder is removed only after the database delete succeeds, so a failed
                // delete keeps the files.
                if (!r)
                    continue;

                //删除本地资源文件
                NasUtil.DeleteFolder(thingInfo.ResPath);
            }
        }

    }
}
