using System;
using System.Collections.Generic;
using System.Windows;

namespace MImageWaterfallView.Models
{
    /// <summary>
    /// 流水布局 Item节点类
    /// </summary>
    public class WarpItem
    {
        //匹配位置
        public int Index { get; set; }
        //节点尺寸
        public Rect ItemRect { get; set; }
        //数据肉
        public IMImage MImage { get; set; }
        //同行前一个节点集合
        public IList<WarpItem> BeforeRow { get; set; }
        //同行本节点集合
        public IList<WarpItem> LocalRow { get; set; }
        //是否复用
        public bool newlyRealized { get; set; }
        //是否在滚动视图内
        public bool InView { get; set; }
        //节点相对左上滚动视图左上起始点偏移量
        public double OffDiff { get; set; }
    }
}
