/*
 * Finds items in Items that share a local_res_id and, after the user confirms a dialog, deletes
 * every copy but the first through the MyAdd API, one request at a time. It reports the outcome
 * with snack messages.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using LocalManagement.Models;
using PelneZa;
using Caliburn.Micro;
using System;
using Newtonsoft.Json;
using System.Net.Http;
using LocalManagement.Apis.MyAdd;
using Newtonsoft.Json.Linq;
using System.Web;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    /// <summary>
    /// 图片列表基类
    /// </summary>
    public partial class ListBaseViewModel : PelneZa.ScreenEx
    {
        public async Task YouWantDel()
        {
            List<string> repeat = new List<string>();
            var itemsById = new Dictionary<string, List<ThingInfo>>();
            foreach (var item in Items)
            {
                var local_res_id = item.ResApiInfo.local_res_id;
                if (!itemsById.ContainsKey(local_res_id))
                    itemsById[local_res_id] = new List<ThingInfo>();

                itemsById[local_res_id].Add(item);

                // An id is added once per extra copy, so three items sharing "a" add "a" twice;
                // repeat.Count is thus the number of surplus items, and Items.Count minus it is
                // the number kept.
                if (itemsById[local_res_id].Count > 1)
                    repeat.Add(local_res_id);
            }

            if (!repeat.Any())
            {
                ShowSnackMsg($"没有重复资源");
                return;
            }

            var confirmed = GlobalInfo.Tip.ShowDialog(string.Format("发现 {0} 个重复资源，{1} 个不重复，是否删除重复资源？", repeat.Count, Items.Count - repeat.Count), "提示", "确定", "取消", null);
            if (!confirmed)
                return;

            // Collapses those repeated ids so each group is handled once.
            var hs = new HashSet<string>(repeat);

            int del_count = 0;
            foreach (var item in hs)
            {
                // Keeps the first item met in Items order.
                var dup = itemsById[item].Skip(1).ToList();
                foreach (var i in dup)
                {
                    var r = await MyAddApi.GetMyAddApi().DeleteLocalResAsync(i.ResApiInfo.ll_id.ToString());
                    // Failed deletions are not counted and raise no message.
                    if (r.IsOk)
                        del_count = del_count + 1;
                }
            }
            if (del_count > 0)
            {
                ShowSnackMsg(string.Format("删除了 {0} 个", del_count));
            }
            ShowSnackMsg("处理完成");
        }
    }

}
