using PelneZa.Common;
using PelneZa.Common.RightMenu;

namespace PelneZa.Options.ViewModels
{
    public partial class RightClickMenuSettingsViewModel
    {
        /// <summary>
        /// 保存的右键菜单设置（没有保存过时为空设置）
        /// </summary>
        private static RightMenuSettingItem settingItem = JSONFileReadWriteHelper.Load() ?? new RightMenuSettingItem();
    }
}
