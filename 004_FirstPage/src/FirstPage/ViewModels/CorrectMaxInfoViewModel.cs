/*
 * Screen model for a correction request form: the constructor stores LeileiId, and loading the
 * view fills two fixed option lists. The user checks types, picks a MAX version, sets the VR/CR
 * flags and types a reason. Submit checks these inputs in a fixed order, posts them with LeileiId,
 * and closes the screen only when the server reports success.
 */
using Caliburn.Micro;
using RalriLia.Shared.Render;
using PelneZa;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace FirstPage.ViewModels
{
    public class CorrectMaxInfoViewModel : ScreenEx
    {
        /// <summary>
        /// The collections are created here, before the view loads, so bindings never see null
        /// lists. They are filled only in OnViewLoaded.
        /// </summary>
        public CorrectMaxInfoViewModel(int llid)
        {
            CorrectTypes = new ObservableCollection<CorrectInfo>();
            MAXVersionCollections = new ObservableCollection<CorrectInfo>();
            LeileiId = llid;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            CorrectTypes.Add(new CorrectInfo(1, "匿名"));
            CorrectTypes.Add(new CorrectInfo(2, "不登帖"));
            CorrectTypes.Add(new CorrectInfo(3, "点赞"));
            CorrectTypes.Add(new CorrectInfo(4, "黑名单"));
            CorrectTypes.Add(new CorrectInfo(5, "被赞"));
            CorrectTypes.Add(new CorrectInfo(6, "不允许上传图片"));

            // The ID, not the label, is what Submit posts as maxver. The list runs from the
            // highest ID (17) down to 1.
            MAXVersionCollections.Add(new CorrectInfo(17, "4.0.11"));
            MAXVersionCollections.Add(new CorrectInfo(16, "4.0.9"));
            MAXVersionCollections.Add(new CorrectInfo(15, "4.0.8"));
            MAXVersionCollections.Add(new CorrectInfo(14, "4.0.7"));
            MAXVersionCollections.Add(new CorrectInfo(13, "4.0.5.2"));
            MAXVersionCollections.Add(new CorrectInfo(12, "4.0.5.1"));
            MAXVersionCollections.Add(new CorrectInfo(11, "4.0.5.0"));
            MAXVersionCollections.Add(new CorrectInfo(10, "4.0.4.1"));
            MAXVersionCollections.Add(new CorrectInfo(9, "4.0.3.8"));
            MAXVersionCollections.Add(new CorrectInfo(8, "4.0.3.7"));
            MAXVersionCollections.Add(new CorrectInfo(7, "4.0.2.9"));
            MAXVersionCollections.Add(new CorrectInfo(6, "4.0.2.8"));
            MAXVersionCollections.Add(new CorrectInfo(5, "4.0.2.5"));
            MAXVersionCollections.Add(new CorrectInfo(4, "4.0.2.4"));
            MAXVersionCollections.Add(new CorrectInfo(3, "4.0.2.2"));
            MAXVersionCollections.Add(new CorrectInfo(2, "TOP"));
            MAXVersionCollections.Add(new CorrectInfo(1, "不需要版本"));
        }
        int LeileiId;
        bool isVr;
        public bool IsVr
        {
            get => isVr;
            set => Set(ref isVr, value);
        }
        bool isCr;
        public bool IsCr
        {
            get => isCr;
            set => Set(ref isCr, value);
        }
        public ObservableCollection<CorrectInfo> CorrectTypes { get => types; set => Set(ref types, value); }
        ObservableCollection<CorrectInfo> types;
        public ObservableCollection<CorrectInfo> MAXVersionCollections { get => maxversions; set => Set(ref maxversions, value); }
        ObservableCollection<CorrectInfo> maxversions;
        public CorrectInfo MAXVersionSelected
        {
            get => selected;
            set => Set(ref selected, value);
        }
        CorrectInfo selected;
        public string StrError
        {
            get => strerror;
            set => Set(ref strerror, value);
        }
        string strerror;
        public string QQ { get => qq; set => Set(ref qq, value); }
        string qq;
        public string Wx { get => wx; set => Set(ref wx, value); }
        string wx;
        /// <summary>
        /// Each check that fails shows one message and returns, so the user sees only the first
        /// problem and nothing is posted.
        /// </summary>
        public async void Submit()
        {
            if (!CorrectTypes.Any(o => o.IsCheck))
            {
                "请选择要申请的加成".ShowMessage();
                return;
            }
            if (MAXVersionSelected == null)
            {
                "请选择MAX版本".ShowMessage();
                return;
            }
            if (!IsVr && !IsCr)
            {
                "请选择VR或CR".ShowMessage();
                return;
            }
            // The reason must be at least 5 characters long. For example, "abcd" (length 4) is
            // rejected, while "abcde" passes.
            if (string.IsNullOrEmpty(StrError) || StrError.Length < 5)
            {
                "请输入勘误原因，并不少于5个字".ShowMessage();
                return;
            }
            // Only the first checked type in list order is sent. If types 2 and 5 are both
            // checked, t is 2. isvr is 1 whenever IsVr is set, including when IsCr is also set,
            // and 2 otherwise. The earlier checks ensure that "otherwise" means only IsCr is set.
            var result = await GlobalInfo.Web.PostAsync<WebResult>(ResUrl.correct, new
            {
                lldid = LeileiId,
                t = CorrectTypes.FirstOrDefault(a => a.IsCheck)?.ID,
                msg = StrError,
                maxver = MAXVersionSelected.ID,
                qq = QQ,
                isvr = IsVr ? 1 : 2,
                wx = Wx,
            }, true);
            // A null result gets a generic "try again later" message and leaves the screen open.
            if (result == null)
            {
                "提交失败，请稍后再试".ShowMessage();
                return;
            }
            // When the server does not report success, its own msg text is shown and the form
            // stays open for another attempt.
            if (result.IsOk)
            {
                "已提交申请，请等待审核".ShowMessage();
                await TryCloseAsync();
                return;
            }
            $"{result.msg}".ShowMessage();
        }
    }
}
