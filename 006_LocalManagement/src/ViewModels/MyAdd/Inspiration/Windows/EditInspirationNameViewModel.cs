/*
 * Dialog view model that renames a batch of inspiration items with one entered text. The
 * constructor copies the selected items, LoadData turns append mode on by default, and Determine
 * sends one batch request. On success it updates each local item's name in place, so the view
 * shows the new names without reloading. An isSaving flag turns away a second confirmation while a
 * request is still pending.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models.Inspiration;
using System;
using System.Collections.Generic;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 修改灵感标题的弹窗的数据
    /// </summary>
    public class EditInspirationNameViewModel : ScreenEx
    {
        private bool isSaving;
        private readonly List<InspirationInfo> inspirations;
        private bool isAppend;
        private string newText;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="resList">要修改的对象资源列表</param>
        public EditInspirationNameViewModel(IEnumerable<InspirationInfo> resList)
        {
            DisplayName = "修改灵感标题";
            // The items are copied into a list owned by this dialog, so later changes to the
            // caller's sequence don't change which items get renamed.
            inspirations = new List<InspirationInfo>(resList);
        }

        /// <summary>
        /// 是否追加
        /// </summary>
        public bool IsAppend { get => isAppend; set => Set(ref isAppend, value); }
        /// <summary>
        /// 修改文本
        /// </summary>
        public string NewText { get => newText; set => Set(ref newText, value); }

        /// <summary>
        /// 加载
        /// </summary>
        public override void LoadData()
        {
            Refresh();  //刷新命令权限

            IsAppend = true;
        }

        /// <summary>
        /// 确认
        /// </summary>
        public async override void Determine()
        {
            if (!await GlobalCache.EnsureLogin())
                return;

            // Determine is async void, so a second click can arrive while the first call is still
            // awaiting the API.
            if (isSaving)
            {
                ShowMessage("正在保存，请稍候");
                return;
            }

            string newName = NewText;
            bool append = IsAppend;
            // Empty text closes the dialog without calling the API.
            if (string.IsNullOrEmpty(newName))
            {
                base.Determine();
                return;
            }

            isSaving = true;

            var editType = append ? InspirationEditType.AppendName : InspirationEditType.ModifyName;

            var res = await MyAddApi.GetInspirationApi().BatchSetResInfoAsync(editType, newName, inspirations.ToArray());
            if (res.IsOk)
            {
                foreach (var item in inspirations)
                {
                    string name = newName;
                    if (append)
                    {
                        // In append mode the text is a format template: "{0}-v2" with the name
                        // "Draft" gives "Draft-v2". If string.Format rejects the template, for
                        // example because of a lone brace, only the literal "{0}" is replaced
                        // instead.
                        try { name = string.Format(newName, item.ResName); }
                        catch (FormatException) { name = newName.Replace("{0}", item.ResName); }
                    }
                    item.ResName = name;
                    item.ApiInfo.inspiration_name = name;
                }
            }
            else
            {
                // On failure the local names stay unchanged, but the dialog still closes below.
                ShowMessage(string.Format("修改失败：{0}", res.msg));
            }

            isSaving = false;
            base.Determine();
        }
    }
}
