/*
 * A view model for a modal classification picker, with a static entry point that opens it and can
 * move resources into the chosen class. LoadData shows loading and creates a fresh
 * InsClassifyViewModel, and search text is passed on to it. Determine closes the dialog with true.
 * OpenClassifyView then reads the selected node, falling back to the default node, and, when
 * resources are given, sends one batch classify request and updates each resource's class_id on
 * success. Several UI handlers record user-behavior events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public class SelectInsClassifyViewModel:ScreenEx
    {
        public SelectInsClassifyViewModel()
        {
            DisplayName = "分类";
        }

        private InsClassifyViewModel _classifyViewModel;
        /// <summary>
        /// 分类列表
        /// </summary>
        public InsClassifyViewModel ClassifyViewModel
        {
            get => _classifyViewModel;
            set => Set(ref _classifyViewModel, value);
        }
     
        private string _searchStr;
        /// <summary>
        /// 搜索
        /// </summary>
        public string SearchStr
        {
            get => _searchStr;
            set
            {
                // ClassifyWin3 is recorded only when a non-empty search is cleared, e.g. "abc" to
                // "" or null; typing into an empty box records nothing.
                if (!string.IsNullOrEmpty(_searchStr) && string.IsNullOrEmpty(value))
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin3);
                }

                Set(ref _searchStr, value);

                // The search is re-run with the new value on every assignment, including an empty
                // string.
                StartSearch(value);
            }
        }
     
        public override void LoadData()
        {
            ShowLoading(string.Empty);
            ClassifyViewModel = new InsClassifyViewModel();
        }
        /// <summary>
        /// 获取选中的分类
        /// </summary>
        /// <returns></returns>
        public InspirationNode GetSelectInspirationClassify()
        {
            // With a null ClassifyViewModel the result is null; the default-node lookup uses
            // First, which throws if no item has IsDefaultNode.
            var selectNode = ClassifyViewModel?.GetSelectNode();
            InspirationNode node;
            if (selectNode == null)
                node = ClassifyViewModel?.Items.First(t => t.IsDefaultNode);  //默认分类
            else
                node = selectNode;

            return node;
        }
        /// <summary>
        /// 开始搜索
        /// </summary>
        /// <param name="str"></param>
        public void StartSearch(string str)
        {
            var vm = ClassifyViewModel;
            // Search text entered before LoadData creates the classify model is ignored.
            if (vm == null) return;
            vm.SearchClassify(str);
        }
      
        public override void Determine()
        {
            // Recorded before the window closes.
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin4);
            TryClose(true);
        }

        public void SearchTextBoxGotFocus()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin2);
        }
        public void ClickTopmost()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin5);
        }
        public void ClickCloseWindow()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.ClassifyWin6);
        }
        /// <summary>
        /// 打开分类界面
        /// </summary>
        /// <param name="resInfos">已授权勾选的资源</param>
        /// <returns>是否成功，选中的分类</returns>
        public static async Task<Tuple<bool, InspirationNode>> OpenClassifyView(List<InspirationInfo> resInfos)
        {
            // Edit permission is checked only when resources are passed; with null resInfos the
            // dialog only returns a choice.
            if (resInfos != null && !PermissionUtil.IsCanOperate(DataType.Inspiration, OperateType.Edit, true))
            {
                return Tuple.Create(false, (InspirationNode)null);
            }

            var vm = new SelectInsClassifyViewModel();
            var param = new Dictionary<string, object>
            {
                { "Width", 550 },
                { "Height", 470 },
                { "ResizeMode", System.Windows.ResizeMode.NoResize },
                { "WindowStyle", System.Windows.WindowStyle.None },
                { "ShowInTaskbar", true },
                { "AllowsTransparency", true }
            };

            var result = await WindowUtil.ShowDialogAsync(vm, param);

            // Any dialog result other than true, such as false or null, gives (false, null).
            if (result != true)
            {
                return Tuple.Create(false, (InspirationNode)null);
            }

            var selectClass = vm.GetSelectInspirationClassify();

            if (resInfos == null)
            {
                return Tuple.Create(true, selectClass);
            }

            // Convert.ToInt32 throws if the node Id is not numeric text, so the batch call is
            // never reached in that case.
            var classId = Convert.ToInt32(selectClass.Id);

            var res = await MyAddApi.GetInspirationApi().BatchSetResInfoAsync(InspirationEditType.ModifyClassify,
                classId.ToString(),
                resInfos.ToArray());

            // Local class_id values change only when the API reports success. On failure the
            // message is logged, but the method still returns (true, selectClass), so the tuple
            // does not show whether the batch call worked.
            if (res.IsOk)
            {
                foreach (var info in resInfos)
                {
                    info.ApiInfo.class_id = classId;
                }
            }
            else
            {
                LogUtil.Logger.Error($"ModifyClassify failed: {res.msg}");
            }

            return Tuple.Create(true, selectClass);
        }
    }
}
