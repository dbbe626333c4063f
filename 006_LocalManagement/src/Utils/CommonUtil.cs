using PelneZa.Enums;
using LocalManagement.Models;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 右键菜单项的设置
    /// </summary>
    public static class CommonUtil
    {
        /// <summary>
        /// 菜单项显示为该操作本身：名称不加后缀，可用
        /// </summary>
        public static void SetOperateMenu(CommonModel model, OperateType operateType)
        {
            model.Name = string.Empty;
            model.IsEnabled = true;
        }

        /// <summary>
        /// 菜单项显示为该操作加上 name 所说的对象，可用
        /// </summary>
        public static void SetOperateMenu(CommonModel model, string name)
        {
            model.Name = name;
            model.IsEnabled = true;
        }
    }
}
