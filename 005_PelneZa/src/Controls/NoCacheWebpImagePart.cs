using System.Windows;

namespace PelneZa.Controls
{
    public partial class NoCacheWebpImage
    {
        /// <summary>
        /// ImageUrl 的依赖属性
        /// </summary>
        public static readonly DependencyProperty CacheImageUrlProperty;
    }
}
