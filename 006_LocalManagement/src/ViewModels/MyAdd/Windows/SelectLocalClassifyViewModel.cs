using PelneZa;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using PelneZa.Utils;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Views.MyAdd.Windows;
using Caliburn.Micro;
using Microsoft.Win32;
using System.IO;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    public partial class SelectLocalClassifyViewModel : ScreenEx
    {
        readonly DataType dataType;

        private DataType DataType => dataType;

        public SelectLocalClassifyViewModel(DataType dataType)
        {
            this.dataType = dataType;
        }

        LocalClassifyViewModel localClassifyViewModel;
        public LocalClassifyViewModel LocalClassifyViewModel
        {
            get => localClassifyViewModel;
            set => Set(ref localClassifyViewModel, value);
        }

        string searchStr;
        public string SearchStr
        {
            get => searchStr;
            set
            {
                Set(ref searchStr, value);
                // Every change to the text re-runs the tree search right away. It needs LoadData
                // to have run first, because LocalClassifyViewModel is null until then.
                StartSearch(value);
            }
        }

        public override void LoadData()
        {
            base.LoadData();
            LocalClassifyViewModel = new LocalClassifyViewModel(DataType);
        }

        /// <summary>
        /// 获取选择的分类
        /// </summary>
        /// <returns></returns>
        public TreeNode GetSelectClassify()
        {
            // Null means nothing is selected in the tree. The dialog then falls back to the
            // default category; an empty tree (no classify list came back) gives null.
            var other = (TreeNode)LocalClassifyViewModel.GetSelectNode();
            if (other == null)
            {
                return LocalClassifyViewModel.Items.FirstOrDefault(t => t.IsDefaultNode);
            }

            return other;
        }

        /// <summary>
        /// 开始搜索
        /// </summary>
        /// <param name="str"></param>
        public async void StartSearch(string str)
        {
            // The tree loads with its view: waited for here, so SearchClassify's own wait does not
            // hold the UI thread the load resumes on; only the latest text is searched then.
            while (!LocalClassifyViewModel.IsInitFinished)
                await Task.Delay(100);
            if (str != SearchStr)
                return;
            LocalClassifyViewModel.SearchClassify(str);
        }

        /// <summary>
        /// 打开选择分类窗口
        /// </summary>
        /// <param name="resInfos"></param>
        /// <returns>返回选中的节点</returns>
        public static async Task<Tuple<bool, TreeNode>> OpenClassifyView(List<ThingInfo> resInfos, DataType dataType = DataType.本地资源)
        {
            if (resInfos != null)
            {
                // Only the first resource is checked, so the whole batch is assumed to share its
                // data type. An empty non-null list makes First throw.
                var resdataType = resInfos.First().DataType;
                if (!LocalManagement.Utils.PermissionUtil.IsCanOperate(resdataType, OperateType.Add, true))
                {
                    return Tuple.Create(false,default(TreeNode));
                }
            }

            // When resources are given, their data type overrides the dataType argument, so the
            // tree shows their categories.
            if (resInfos != null)
                dataType = resInfos.First().DataType;

            var model = new SelectLocalClassifyViewModel(dataType);

            var setting = new Dictionary<string, object>();
            setting["Width"] = 540;
            setting["Height"] = 460;
            setting["ResizeMode"] = ResizeMode.NoResize;
            setting[nameof(Window.ShowInTaskbar)] = false;

            var result = await new WindowManager().ShowDialogAsync(model, null, setting);
            // The dialog result is a nullable bool. Closing the window gives null, which is
            // treated the same as Cancel.
            if (result != true)
                return Tuple.Create(false, default(TreeNode));

            var selectNode = model.GetSelectClassify();
            // An empty tree has no node to give: as Cancel.
            if (selectNode == null)
                return Tuple.Create(false, default(TreeNode));
            if (resInfos == null)
                return Tuple.Create(true, selectNode);

            //分类编辑
            var classifyId = selectNode.GetId();

            var web = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Classify, classifyId.ToString(), resInfos.ToArray());
            if (!web.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip($"保存资源分类信息失败。\n{web.msg}");
                // When the server call fails, no local data has been changed, so this returns false
                // and callers keep the old category.
                return Tuple.Create(false, selectNode);
            }

            foreach (var res in resInfos)
            {
                // The server category is updated on every resource. The local database write below
                // happens only for local resources that have a source file.
                res.ResApiInfo.class_id = classifyId;

                if (res.IsLocalResAndHaveSourceFile())
                {
                    res.ResDetailInfo.ResClassifyId = classifyId;

                    await MyAddDbUtil.ModifyRes(new ThingInfo[] { res });
                }
            }

            return Tuple.Create(true, selectNode);
        }
    }
}
