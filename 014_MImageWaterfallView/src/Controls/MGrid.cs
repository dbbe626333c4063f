/*
 * Grid subclass with an empty constructor, adding no behaviour beyond Grid itself.
 */
using System.Windows.Controls;

namespace MImageWaterfallView.Controls
{
    public class MGrid : Grid
    {
        /// <summary>
        /// 构造函数
        /// 为Grid覆写一个新的构造函数
        /// </summary>
        public MGrid()
        {

        }
    }
}
