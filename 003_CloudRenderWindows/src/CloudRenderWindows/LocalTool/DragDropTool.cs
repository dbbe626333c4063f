using System.Windows;
using System.Windows.Controls;

namespace CloudRenderWindows.LocalTool
{
    /// <summary>
    /// 把选项卡拖出主界面
    /// </summary>
    public static class DragDropTool
    {
        public static void DragDropCloudDisk(object data, TabControl tabControl, TabItem tabItem, bool isDrag)
        {
            if (!isDrag || tabItem == null)
            {
                return;
            }
            DragDrop.DoDragDrop(tabItem, new DataObject(typeof(TabItem), data ?? tabItem), DragDropEffects.Move);
        }
    }
}
