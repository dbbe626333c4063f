/*
 * Holds the four width and height bounds of an image size filter as text, and refreshes the
 * inspiration image list whenever one changes to a valid value. Each setter stores the text first,
 * then validates it, so invalid text stays in the field but triggers no refresh. SetFilterParams
 * reads the stored text into an InspirationListParamInfo and reports a size label through
 * ExecuteSelect. ResetValue clears all four bounds and reports an empty label.
 */
using System;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.Filter
{
    public class SizeViewModel : PelneZa.ScreenEx
    {
        /// <summary>
        /// Receives this view model and either the size label built by SetFilterParams or the empty
        /// string from ResetValue. It may be unset, so every call is null-conditional.
        /// </summary>
        public Action<object, string> ExecuteSelect { get; set; }

        public string MinWidth
        {
            get
            {
                return _MinWidth;
            }
            set
            {
                // Assigning the value already held stops here with no refresh. Blank text passes
                // the check below and does refresh, so clearing a bound widens the list.
                if (!Set(ref _MinWidth, value))
                {
                    return;
                }
                if (!IsPositiveInteger(value))
                {
                    return;
                }
                ResListFilter();
            }
        }

        private string _MinWidth;

        public string MaxWidth
        {
            get
            {
                return _MaxWidth;
            }
            set
            {
                if (!Set(ref _MaxWidth, value))
                {
                    return;
                }
                if (!IsPositiveInteger(value))
                {
                    return;
                }
                ResListFilter();
            }
        }

        private string _MaxWidth;

        public string MinHeight
        {
            get
            {
                return _MinHeight;
            }
            set
            {
                if (!Set(ref _MinHeight, value))
                {
                    return;
                }
                if (!IsPositiveInteger(value))
                {
                    return;
                }
                ResListFilter();
            }
        }

        private string _MinHeight;

        public string MaxHeight
        {
            get
            {
                return _MaxHeight;
            }
            set
            {
                if (!Set(ref _MaxHeight, value))
                {
                    return;
                }
                if (!IsPositiveInteger(value))
                {
                    return;
                }
                ResListFilter();
            }
        }

        private string _MaxHeight;

        public void SetFilterParams(Models.Api.Inspiration.InspirationListParamInfo paramInfo)
        {
            var sizeStr = "";
            var minW = 0;
            var maxW = 0;
            var minH = 0;
            var maxH = 0;
            // A bound that is blank or does not parse leaves the paramInfo field untouched, so any
            // value the caller already put there stays. A missing partner bound is written as 0:
            // MinWidth "100" alone gives "100,0", and adding MaxWidth "800" makes the second
            // branch overwrite it with "100,800".
            if (!string.IsNullOrWhiteSpace(MinWidth) && int.TryParse(MinWidth, out var nowMinW))
            {
                minW = nowMinW;
                paramInfo.FilterImgWidth = string.Format("{0},{1}", minW, maxW);
            }
            if (!string.IsNullOrWhiteSpace(MaxWidth) && int.TryParse(MaxWidth, out var nowMaxW))
            {
                maxW = nowMaxW;
                paramInfo.FilterImgWidth = string.Format("{0},{1}", minW, maxW);
            }
            if (!string.IsNullOrWhiteSpace(MinHeight) && int.TryParse(MinHeight, out var nowMinH))
            {
                minH = nowMinH;
                paramInfo.FilterImgHeight = string.Format("{0},{1}", minH, maxH);
            }
            if (!string.IsNullOrWhiteSpace(MaxHeight) && int.TryParse(MaxHeight, out var nowMaxH))
            {
                maxH = nowMaxH;
                paramInfo.FilterImgHeight = string.Format("{0},{1}", minH, maxH);
            }

            // The label is read back from the paramInfo strings, so it also reflects values the
            // caller supplied. For example, "100,800" becomes "[100:800", and a second part ending
            // in "*" is shown as just "*".
            if (!string.IsNullOrWhiteSpace(paramInfo.FilterImgWidth))
            {
                var ws = paramInfo.FilterImgWidth.Split(',');
                sizeStr = sizeStr + "[" + ws.First() + ":" + (ws.Last().EndsWith("*") ? "*" : ws.Last());
            }
            if (!string.IsNullOrWhiteSpace(paramInfo.FilterImgHeight))
            {
                // The width and height parts are joined with a comma only when both exist.
                if (!string.IsNullOrWhiteSpace(sizeStr))
                {
                    sizeStr += ",";
                }
                var hs = paramInfo.FilterImgHeight.Split(',');
                sizeStr += "[" + hs.First() + ":" + (hs.Last().EndsWith("*") ? "*" : hs.Last());
            }
            if (string.IsNullOrWhiteSpace(sizeStr))
            {
                ExecuteSelect?.Invoke(this, sizeStr);
                return;
            }
            ExecuteSelect?.Invoke(this, sizeStr);
        }

        public void ResListFilter()
        {
            // The filter action is recorded before the lookups, so it is logged even when no panel
            // or content is found and nothing refreshes.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter24);
            var panel = GlobalCache.GetDataTypeContentPanel(PelneZa.DataType.Inspiration);
            if (panel == null)
            {
                return;
            }
            var content = panel.GetImageListContent();
            if (content == null)
            {
                return;
            }
            content.RefreshImageList(false, null, null);
        }

        public void ResetValue()
        {
            // Each assignment goes through its setter, so every bound that was not already null
            // triggers its own refresh before the empty label is reported.
            MinWidth = null;
            MaxWidth = null;
            MinHeight = null;
            MaxHeight = null;
            ExecuteSelect?.Invoke(this, "");
        }

        /// <summary>
        /// Returns true for null or whitespace. Otherwise it returns the result of
        /// int.TryParse and shows a snackbar message on failure.
        /// </summary>
        private bool IsPositiveInteger(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return true;
            }
            if (int.TryParse(s, out var selectV))
            {
                return true;
            }
            ShowSnackMsg("输入的内容必须是正整数，您可以留空");
            return false;
        }

        public SizeViewModel()
        {
        }
    }
}
