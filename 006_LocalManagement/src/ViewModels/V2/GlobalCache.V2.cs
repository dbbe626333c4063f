using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models.V2;
using LocalManagement.ViewModels;
using LocalManagement.ViewModels.V2;

namespace LocalManagement
{
    public abstract partial class GlobalCache
    {
        /// <summary>
        /// 获取模块主视图模型（壳中打开的第一个 MainViewModel）
        /// </summary>
        public static MainViewModel GetMainViewModel()
        {
            var result = GlobalInfo.Service.Invoke("ShellViewModel");
            if (result.IsOk && result.Data is IEnumerable<IScreen> enumerable)
            {
                return enumerable.OfType<MainViewModel>().FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// 获取新版界面根视图模型
        /// </summary>
        public static RootViewModel GetRootViewModel()
        {
            return GetMainViewModel()?.RootViewModel;
        }

        /// <summary>
        /// 获取数据类型对应的面板内容
        /// </summary>
        public static DataTypeContent GetDataTypeContentPanel(DataType dataType)
        {
            return GetRootViewModel()?.GetItem(dataType);
        }

        /// <summary>
        /// 获取当前选中的数据类型面板内容
        /// </summary>
        public static DataTypeContent GetSelectedDataTypeContentPanel()
        {
            return GetRootViewModel()?.SelectedItem;
        }
    }
}
