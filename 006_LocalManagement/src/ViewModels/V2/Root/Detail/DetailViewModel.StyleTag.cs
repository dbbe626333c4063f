/*
 * Handles style and tag editing on the detail screen. Each handler logs a behavior event, opens a
 * dialog for the current resource and, once it is confirmed, stores the chosen style id or tag
 * list in the pull info before rebuilding the summary.
 */
using System;
using System.Collections.Generic;
using PelneZa;
using LocalManagement.Models;
using Part = LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    /// <summary>
    /// 详情页面。
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 风格管理。
        /// </summary>
        private async void StyleInfo()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo4);

            // The behavior is logged even when no resource is loaded.
            if (this.ResInfo == null)
                return;

            Tuple<bool, CommonModel> request;

            request = await Part.StyleViewModel.OpenStyleView(new List<ThingInfo> { this.ResInfo },
                this.ResInfo.DataType,
                this.SelStyle.Id);

            // Item1 false means the dialog was not confirmed, so the selection and summary stay
            // unchanged.
            if (!request.Item1)
                return;

            this.SelStyle = request.Item2;
            this.GetPullResApiInfo().style_id = request.Item2.Id;
            this.BuildResInfoSummary();
        }

        /// <summary>
        /// 标签管理。
        /// </summary>
        private async void TagInfo()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo5);

            if (this.ResInfo == null)
                return;

            Tuple<bool, List<TagNode>> request = await Part.TagViewModel.ModifyResTags(this.ResInfo);

            if (!request.Item1)
                return;

            // Clearing first makes TagItems hold only the dialog's result, with no leftover or
            // duplicated entries.
            this.TagItems.Clear();
            this.TagItems.AddRange(request.Item2);

            // Tag names come from ResInfo.ResApiInfo, not from the returned nodes.
            this.GetPullResApiInfo().tagname_list = this.ResInfo.ResApiInfo.tagname_list;

            this.BuildResInfoSummary();
        }
    }
}
