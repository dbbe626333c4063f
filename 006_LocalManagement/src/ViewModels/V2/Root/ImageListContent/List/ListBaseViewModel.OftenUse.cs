/*
 * Toggles a resource's often-used flag through the remote api and keeps local state in step with
 * it. SettingOftenUseToRes inverts the stored flag and sends the new value. On success it writes
 * that value to both the api record and the item, and adjusts the often-used count on the classify
 * panel for the item's data type. On failure it shows the error and resets the item's flag to the
 * stored one.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LocalManagement.Models.V2;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    /// <summary>
    /// 列表基础视图对象
    /// </summary>
    public partial class ListBaseViewModel : ScreenEx
    {
        /// <summary>
        /// 设置是否为常用
        /// </summary>
        /// <param name="thingInfo"></param>
        public async void SetApiOftenUse(ThingInfo thingInfo)
        {
            await SettingOftenUseToRes(thingInfo, true);
        }

        /// <summary>
        /// 设置资源常用
        /// </summary>
        /// <param name="thingInfo"></param>
        /// <param name="isRecord"></param>
        public async Task SettingOftenUseToRes(ThingInfo thingInfo, bool isRecord = true)
        {
            ResApiInfo resApiInfo = thingInfo.ResApiInfo;

            // The request is always the inverse of the stored flag: stored true sends false,
            // stored false sends true.
            bool value = !resApiInfo.is_common_use;

            //执行设置远程接口是或否常用
            var webResult = await MyAddApi.GetMyAddApi().OftenUseOperateAsync(resApiInfo.ll_id.ToString(), thingInfo.IsOnline, value);

            if (!webResult.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("设置常用失败：" + webResult.msg, this);

                // The stored flag is left unchanged on failure, so copying it back undoes any
                // change the item already shows.
                thingInfo.IsOftenUse = thingInfo.ResApiInfo.is_common_use;
            }
            else
            {
                //设置要发生变化的常用存储
                resApiInfo.is_common_use = value;

                thingInfo.IsOftenUse = value;

                GlobalInfo.Tip.ShowCenterTip(!value ? "取消常用成功" : "添加常用成功", this);

                DataTypeContent dataTypeContent = GlobalCache.GetDataTypeContentPanel(thingInfo.DataType);

                ClassifyContentViewModel classifyContent = dataTypeContent?.ClassifyContent;

                if (classifyContent != null)
                {
                    // Adding raises the panel count by one and removing lowers it by one, so a
                    // count of 5 becomes 6 or 4.
                    if (value == true)
                    {
                        classifyContent.OftenUseResTotal = classifyContent.OftenUseResTotal + 1;
                    }
                    else
                    {
                        classifyContent.OftenUseResTotal = classifyContent.OftenUseResTotal - 1;
                    }
                }
            }

            // The behavior is recorded whether or not the remote call succeeded.
            if (isRecord)
            {
                //记录设置行为
                GlobalCache.RecordUserBehavior(value ? BehaviorUid.AddOftenUse : BehaviorUid.CancelOftenUse);
            }
        }
    }
}
