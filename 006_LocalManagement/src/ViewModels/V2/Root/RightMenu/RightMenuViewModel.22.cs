using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Layouts.Windows;
using LocalManagement.Models;
using LocalManagement.Models.DataBaseModels;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.Utils.MessageUtil;
using LocalManagement.ViewModels.HistoryContent;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {

    }
}
