using Caliburn.Micro;
using PelneZa.Models;

namespace FirstPage.ViewModels
{
    /// <summary>
    ///  这个是要显示在首页的, 右侧预览大图上的推荐列表
    ///  相比`RecommendToPanelVewModel`的那个推荐列表
    ///   
    ///  这个列表要,  慢慢的加载.
    /// </summary>
    public class DetailRecommendViewModel:Screen
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        public DetailRecommendViewModel()
        {
        }


        /// <summary>
        /// Only defers to the base Screen, so loading the view starts no recommendation loading of
        /// its own here.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            // Keeps Caliburn.Micro's own view-loaded handling.
            base.OnViewLoaded(view);
        }

    }
}
