using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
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

        /// <summary>
        /// 程序是否是暗黑皮肤：客户端只有彩色皮肤（PelneZa.ThemeType），没有暗黑皮肤
        /// </summary>
        public static bool ApplicationIsDarkTheme => false;

        /// <summary>
        /// 打开充值界面，page 为充值页面（RechargePageEnum 的值）
        /// </summary>
        public static void ShowRechargeWindow(int page)
        {
            RechargeTypeEnum rechargeType = IsEnterprise ? RechargeTypeEnum.Enterprise : RechargeTypeEnum.Personal;
            GlobalInfo.Service.Invoke("Recharge", new Tuple<RechargeTypeEnum, RechargePageEnum>(rechargeType, (RechargePageEnum)page));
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
