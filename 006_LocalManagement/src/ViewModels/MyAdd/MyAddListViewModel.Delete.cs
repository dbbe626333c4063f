/*
 * Deletes a resource item through an online or offline route chosen by its IsOnline flag, showing
 * progress and errors in the item's own status message. Both routes first ask the MyAdd API to
 * delete by the item's ll_id and stop on a failed result. On success, the online route then clears
 * the SQLite record, the resource folder and a companion file. The offline route removes the local
 * database entry and, for unrelated items, the folder. Returns true only when every step in the
 * chosen route succeeds.
 */
using PelneZa;
using PelneZa.Models.DataBase;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using MImageWaterfallView;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 删除指定类型资源
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DeleteThing(ThingInfo thing)
        {
            thing.ShowStatusMsg("处理中", "正在删除资源", false);

            //在线LL账户
            if (thing.IsOnline)
            {
                //使用接口删除
                WebResult webResult = await Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteOnlineResAsync(thing.ResApiInfo.ll_id.ToString());
                // On API failure the error stays on screen (empty text when msg is null) and no
                // local data is touched.
                if (!webResult.IsOk)//操作失败
                {
                    thing.ShowStatusMsg("删除异常", webResult.msg ?? "", false);
                    return false;
                }

                //删除数据库相关记录信息
                LLRes llres = new LLRes();
                llres.LLID = thing.ResApiInfo.ll_id;
                await LykApi.GetSqlLiteDBApi().DeleteLLRes(llres);

                NasUtil.DeleteFolder(thing.ResPath);
                // The companion path is ResPath with the literal appended directly, with no
                // separator added.
                CoreUtil.DeleteFile(thing.ResPath + "RES_SUFFIX", false, true);

                thing.HideStatusMsg();
                return true;
            }
            else//离线账户
            {
                WebResult webResult = await Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteLocalResAsync(thing.ResApiInfo.ll_id.ToString());
                if (!webResult.IsOk)//操作失败
                {
                    thing.ShowStatusMsg("删除异常", webResult.msg ?? "", false);
                    return false;
                }

                //如果存在源文件
                if (thing.IsHaveSourceFile)
                {
                    // A false result stops here with a message, so the folder below is kept.
                    if (!await new MyAddDbUtil(thing.IsRelated).Db.DeleteLocalRes(thing.ResDetailInfo))
                    {
                        thing.ShowStatusMsg("删除异常", "本地资源由百科自身管理，无法从这里进行删除", false);
                        return false;
                    }

                    // Related items keep their folder on disk; only their database entry is
                    // removed.
                    if (!thing.IsRelated)
                    {
                        NasUtil.DeleteFolder(thing.ResPath);
                    }
                }

                // When no source file exists, the API deletion alone counts as success.
                thing.HideStatusMsg();
                return true;
            }
        }
    }
}
