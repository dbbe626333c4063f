/*
 * Holds a bound flag for whether the "no inspiration data" tip shows; ShowTip and HideTip set it
 * through Set. GetInspirationCollectTool opens a browser at a URL taken from the string table.
 */
using PelneZa;
using System.Runtime.CompilerServices;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent

{
    public class NoInsDataTipViewModel : ScreenEx
    {
        #region members

        private bool isNoData;

        #endregion members

        #region constructor

        public NoInsDataTipViewModel()
        {
        }

        #endregion constructor

        #region property

        /// <summary>
        /// Writes go through Set, so the bound view sees changes made by ShowTip and HideTip.
        /// </summary>
        public bool IsNoData
        {
            get { return isNoData; }
            set
            {
                Set(ref isNoData, value);
            }
        }

        #endregion property

        #region member function

        public void HideTip()
        {
            IsNoData = false;
        }

        public void ShowTip()
        {
            IsNoData = true;
        }

        public void GetInspirationCollectTool()
        {
            GlobalCache.OpenBrowserUrl(ResourceHost.StringTable.paDV34NEFW(33702), LocalManagement.Enums.OpenBrowserType.Open);
        }

        #endregion  member function
    }
}
