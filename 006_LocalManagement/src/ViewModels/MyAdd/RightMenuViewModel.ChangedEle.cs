/*
 * Changes one renderer's structure type and writes the resource's renderer list, serialized again,
 * into its local detail record before saving that record to the database. A failed save restores
 * both values and shows a tip.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel: ScreenEx
    {
        public async Task ChangedEleClick(RendererPath renderer, StructType newValue, string title)
        {
            //修改本地元素数据库中对应的本地基础资源.是从属于这个渲染器的一个资源.两者肯定是一一对应的
            //所以可以直接修改
            //结构修改保存到本地
            var resInfo = ResInfo;
            // The old type and the old serialized list are both kept, so a failed save can undo
            // both changes.
            var copyType = renderer.StructType;
            renderer.StructType = newValue;
            var localRes = resInfo.ResDetailInfo;
            var localRendererList = localRes.RendererList;
            // The type is changed before serializing, so the stored JSON already carries newValue.
            localRes.RendererList = JsonHelper.JsonSerializer(resInfo.RendererList);
            //保存到数据库
            var failedList = await MyAddDbUtil.ModifyRes(new[] { resInfo });
            // A non-empty list means resInfo was not saved.
            if (failedList.Any())
            {
                //保存恢复
                renderer.StructType = copyType;
                localRes.RendererList = localRendererList;
                GlobalInfo.Tip.ShowCenterTip(title + $"修改渲染器在云端列表{Environment.NewLine}应用时需要重启客户端");
                return;
            }
            //重新更新结构
            resInfo.UpdateLocalResStructType();
        }
    }
}
