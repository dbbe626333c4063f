using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {

    }
}
