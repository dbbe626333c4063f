using PelneZa.Models;

namespace PelneZa.ViewModels
{
    public static class CollectResExtensions
    {
        /// <summary>
        /// 有可预览的图片
        /// </summary>
        public static bool IsImg(this ResDto res) => !string.IsNullOrEmpty(res.Img324Url) || !string.IsNullOrEmpty(res.ImageUrl);
    }
}
