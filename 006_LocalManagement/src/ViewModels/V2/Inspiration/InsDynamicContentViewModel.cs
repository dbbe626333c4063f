/*
 * Gives a screen two actions, each logging a user-behavior code through GlobalCache and then
 * opening a page in the browser.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models.V2;

namespace LocalManagement.ViewModels.V2.Inspiration
{
    /// <summary>
    /// 灵感动态
    /// </summary>
    public class InsDynamicContentViewModel : ScreenEx
    {
        /// <summary>
        /// 前往分类6设计页面。
        /// </summary>
        public void GoToDesignNavigation()
        {
            // Logging comes first, so the behavior is recorded even if opening the page throws.
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify6);
            GlobalCache.OpenBrowserUrl("https://design.example:9986/Im_Still_Alive/public_html/dist/index.html#/HomePage",
                    OpenBrowserType.Open);
        }

        /// <summary>
        /// 获取获取灵感
        /// </summary>
        public void GetInspirationCollectTool()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify7);
            // The address is read from the InspirationCollectTool singleton each time this runs,
            // not fixed here.
            GlobalCache.OpenBrowserUrl(InspirationCollectTool.Instance.CollectInspirationToolUrl, OpenBrowserType.Open);
        }

        #region 构造
        /// <summary>
        /// Needs no setup, since both actions use only static members.
        /// </summary>
        public InsDynamicContentViewModel()
        {
        }
        #endregion
    }
}
