namespace MImageWaterfallView.Models
{
    /// <summary>
    /// 面板滚动参数实体类
    /// </summary>
    public class ScrollInfo
    {
        //滚动区尺寸宽
        public double SizeWidth { get; set; }
        //滚动区尺寸高
        public double SizeHeight { get; set; }
        //滚动偏移量
        public double Offset { get; set; }
    }
}
