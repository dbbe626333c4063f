/*
 * Changes a renderer's struct type, serializes ResInfo.RendererList into the detail info and saves
 * ResInfo through MyAddDbUtil.ModifyRes. An empty result counts as success and refreshes local
 * struct-type state; otherwise both edits are rolled back and a tip is shown.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{

    /// <summary>
    /// ???????ViewModel
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// ??????????
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="newValue"></param>
        /// <param name="title"></param>
        public async Task EditRendererStructType(RendererPath renderer, StructType newValue, string title)
        {
            // Keeps the previous serialized list so it can be restored if the save returns any
            // entries.
            var rendererList = ResInfo.ResDetailInfo.RendererList;

            var temp = renderer.StructType;

            renderer.StructType = newValue;

            var stringTemp = JsonHelper.JsonSerializer(ResInfo.RendererList);
            ResInfo.ResDetailInfo.RendererList = stringTemp;

            var tasks = await MyAddDbUtil.ModifyRes(ResInfo);
            // Any returned entry is treated as failure.
            if (tasks.Any() == false)
            {
                ResInfo.UpdateLocalResStructType();
                return;
            }

            // Restores both the renderer field and the serialized string, so neither keeps the
            // rejected value.
            renderer.StructType = temp;
            ResInfo.ResDetailInfo.RendererList = rendererList;

            GlobalInfo.Tip.ShowCenterTip(title + ResourceHost.StringTable.GetString(1918));
        }

    }
}
