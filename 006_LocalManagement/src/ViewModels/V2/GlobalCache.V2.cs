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

namespace LocalManagement.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// 新版界面（V2）的根
        /// </summary>
        public LocalManagement.ViewModels.V2.RootViewModel RootViewModel { get; set; }

        partial void CreateRootViewModel()
        {
            this.RootViewModel = new LocalManagement.ViewModels.V2.RootViewModel(this.SearchResInfo);
        }
    }
}
