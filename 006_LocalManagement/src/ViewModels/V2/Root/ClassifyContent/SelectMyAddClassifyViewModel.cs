/*
 * Runs a fixed-size, topmost dialog where the user picks a category from a searchable tree, and
 * can then move a batch of resources into that category. The static OpenClassifyView builds the
 * view model, shows it as a modal dialog and, once the user confirms, reads the chosen node
 * through GetSelectClassify. The tree view model exists only after LoadData runs, so search and
 * selection calls made before that do nothing or return null. When resources are passed in, the
 * new category is sent to the server first, and the in-memory objects and local database are
 * updated only if that succeeds.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using System.Collections.Generic;
using LocalManagement.Views.V2.Root.ClassifyContent;
using LocalManagement.Utils;
using LocalManagement.Models.Api;
using Caliburn.Micro;
using DataType = PelneZa.DataType;
using System.Windows;
using System.Linq;
using System;
using System.Threading.Tasks;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// 选择我的添加分类 视图模型
    /// </summary>
    public class SelectMyAddClassifyViewModel : ScreenEx
    {

        public SelectMyAddClassifyViewModel(DataType dataType)
        {
            DisplayName = "选择分类";

            this.dataType = dataType;
        }

        private DataType DataType => dataType;

        private readonly DataType dataType;

        /// <summary>
        ///  分类视图模型
        /// </summary>
        public MyAddClassifyViewModel ClassifyViewModel
        {
            get => _ClassifyViewModel;
            set => Set(ref _ClassifyViewModel, value);
        }
        private MyAddClassifyViewModel _ClassifyViewModel;

        /// <summary>
        /// 搜索字符串 改变 执行搜索
        /// </summary>
        public string SearchStr
        {
            get { return _SearchStr; }
            set
            {
                //记录 清空搜索框 用户行为
                if (!string.IsNullOrEmpty(_SearchStr) && string.IsNullOrEmpty(value))
                    GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin3);

                // The old value is checked before Set, because clearing the box is detected by
                // comparing the previous text with the new one.
                Set(ref _SearchStr, value);

                // The search runs on every assignment, even when the text has not changed.
                StartSearch(value);
            }
        }
        private string _SearchStr;

        public override void LoadData()
        {
            base.LoadData();

            // The tree is built here rather than in the constructor, so the search and selection
            // methods return early until the dialog has loaded.
            ClassifyViewModel = new MyAddClassifyViewModel(DataType, true);
        }

        /// <summary>
        /// 获取选择的分类
        /// </summary>
        /// <returns></returns>
        public TreeNode GetSelectClassify()
        {
            var classViewModel = ClassifyViewModel;

            if (classViewModel == null)
                return null;

            var selectNode = classViewModel.GetSelectNode();

            // If nothing is selected, the node flagged as default is used; LINQ First throws if
            // the tree has no such node.
            if (selectNode == null)
            {
                return classViewModel.Items.First(t => t.IsDefaultNode);
            }

            return selectNode;
        }

        /// <summary>
        /// 触发菜单搜索
        /// </summary>
        public void StartSearch(string str)
        {
            var classifyViewModel = ClassifyViewModel;

            if (classifyViewModel == null)
                return;

            classifyViewModel.SearchClassify(str);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public override void Determine()
        {
            //记录 确定 用户行为
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin4);

            base.Determine();
        }

        /// <summary>
        /// 搜索文本框获得焦点
        /// </summary>
        public void SearchTextBoxGotFocus()
        {
            //记录 搜索框获得焦点 用户行为
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin2);
        }

        /// <summary>
        /// 窗口 点击置顶图标
        /// </summary>
        public void ClickTopmost()
        {
            //记录 点击置顶 用户行为
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin5);
        }

        /// <summary>
        /// 窗口 点击关闭窗口
        /// </summary>
        public void ClickCloseWindow()
        {
            //记录 关闭窗口 用户行为
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin6);
        }

        /// <summary>
        /// 显示选择分类视图
        /// </summary>
        /// <param name="resInfos">资源列表</param>
        /// <returns></returns>
        public static async Task<Tuple<bool, TreeNode>> OpenClassifyView(List<ThingInfo> resInfos, DataType dataType = DataType.Thing)
        {
            // Permission is checked only against the first resource's data type, so a non-null
            // list must contain at least one item.
            if (resInfos != null && !PermissionUtil.IsCanOperate(resInfos.First().DataType, OperateType.Edit, true))
                return Tuple.Create<bool, TreeNode>(false, null);

            var settings = new Dictionary<string, object>
            {
                ["Width"] = 550,
                ["Height"] = 470,
                ["ResizeMode"] = ResizeMode.NoResize,
                ["ClosingAnimation"] = "False",
                ["Topmost"] = true,
                ["ShowTitleBar"] = "False",
            };

            if (resInfos != null)
            {
                // For a real batch, the resources' own data type replaces the dataType argument.
                dataType = resInfos.First().DataType;
            }

            SelectMyAddClassifyViewModel selectClassifyWindowViewModel = new SelectMyAddClassifyViewModel(dataType);

            // The settings dictionary sets properties on the created window, such as its 550 by
            // 470 size and topmost state.
            var result = await IoC.Get<IWindowManager>().ShowDialogAsync(selectClassifyWindowViewModel, null, settings);

            // The dialog result is a nullable bool, so both false and null count as cancel.
            if (result != true)
                return Tuple.Create<bool, TreeNode>(false, null);

            var selectClass = (selectClassifyWindowViewModel).GetSelectClassify();

            if (resInfos != null)
            {
                // The node id is converted to an int, which is stored on each resource and sent to
                // the server as its string form.
                var classifyId = Convert.ToInt32(selectClass.Id);

                var resModifyRsp = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Classify, classifyId.ToString(), resInfos.ToArray());
                // On server failure nothing local changes, so the method returns false and callers
                // keep the old category.
                if (!resModifyRsp.IsOk)
                {
                    GlobalInfo.Tip.ShowCenterTip("修改分类失败：" + resModifyRsp.msg);
                    return Tuple.Create<bool, TreeNode>(false, selectClass);
                }
                else
                {
                    // This loop runs only after the server accepted the change, so local state
                    // follows the server.
                    foreach (var thingInfo in resInfos)
                    {
                        // Every resource gets the new id in its API data.
                        thingInfo.ResApiInfo.class_id = classifyId;
                        // Only local resources that have a source file also have their detail
                        // record updated and written to the database, one item at a time.
                        if (thingInfo.IsLocalResAndHaveSourceFile())
                        {
                            thingInfo.ResDetailInfo.ResClassifyId = classifyId;
                            await MyAddDbUtil.ModifyRes(new[] { thingInfo });
                        }
                    }
                }
            }

            return Tuple.Create<bool, TreeNode>(true, selectClass);
        }
    }
}
