/*
 * Renames a batch of resources with text the user enters, either by putting the text in front of
 * each current name or by replacing each name outright. Determine checks login and sends one batch
 * request to the server. Only if that request succeeds does it update each item's name locally, in
 * its API info and, for local resources that have a source file, in the resource package and the
 * database. The isMessageShow flag blocks a second submission while a request is still pending.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    /// <summary>
    /// 修改资源名称实例
    /// </summary>
    public class EditNameViewModel : ScreenEx
    {
        public EditNameViewModel(IEnumerable<ThingInfo> resList)
        {
            DisplayName = "自定义名称";
            // Copies the incoming sequence into its own list, so the batch sent to the server and
            // renamed afterwards is fixed when the dialog is built.
            infoList = new List<ThingInfo>(resList);
        }

        private bool isMessageShow = false;

        private readonly List<ThingInfo> infoList;

        /// <summary>
        /// 是否是追加文本
        /// </summary>
        private bool isAppend = false;

        public bool IsAppend
        {
            get { return isAppend; }
            set { Set(ref isAppend, value, nameof(IsAppend)); }
        }

        /// <summary>
        /// 文本
        /// </summary>
        private string newText;

        public string NewText
        {
            get { return newText; }
            set { Set(ref newText, value,nameof(NewText)); }
        }

        public override void LoadData()
        {
            base.LoadData();
            // Each load starts in append mode.
            IsAppend = true;
        }

        public override async void Determine()
        {
            //检测登录
            if (!await GlobalCache.EnsureLogin()) return;
            // The flag is true only between sending the request and getting its result, so a
            // repeated click during that time shows a message and sends nothing.
            if (isMessageShow)
            {
                ShowMessage("违规提示!");
                return;
            }

            // Empty text closes the dialog without contacting the server.
            if (string.IsNullOrEmpty(NewText))
            {
                base.Determine();
                return;
            }

            isMessageShow = true;
            var result = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(IsAppend ? ResEditType.Append : ResEditType.Modification, NewText, infoList.ToArray());
            if (result.IsOk)
            {
                foreach (var item in infoList)
                {
                    // Append mode puts the text before the old name: "A" with the name "B" gives
                    // "AB".
                    string name = !IsAppend ? NewText : NewText + item.ResName;
                    //先应用到本地
                    item.ResName = name;
                    //修改服务器的名称
                    item.ResApiInfo.res_name = name;
                    if (item.IsLocalResAndHaveSourceFile())
                    {
                        //修改资源包的的名称
                        ((LocalResBase)item.ResDetailInfo).ResName = name;
                        //修改数据库的名称
                        await MyAddDbUtil.ModifyRes(new ThingInfo[] { item });
                    }
                }
            }
            else
            {
                // After a failure no local names change, but the flag is still reset and the
                // dialog closes.
                ShowMessage("修改失败，" + result.msg);
            }

            isMessageShow = false;
            base.Determine();
        }
    }
}
