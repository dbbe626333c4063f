using System.Collections.Generic;
using System.Linq;
using LocalManagement.Models;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// The list members the menus, the drop handler and GlobalCache call, which only the piece kept
    /// out (MyAddListViewModel.2, another product's bodies) defined.
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 拖入文件后打开添加窗口
        /// </summary>
        public async void QuickOpenAddWin(List<string> data)
        {
            // Queued the way the shell's add events queue a path; the add window's file list
            // takes them when it loads.
            if (data == null || !data.Any())
                return;
            GlobalCache.FastPathList.AddRange(data);
            await AddMainViewModel.Show(DataType);
        }

        /// <summary>
        /// 写警告文字
        /// </summary>
        public static void WriteWarningText(string resDirPath)
        {
            // The first-commit body stays out of the build in MyAddListViewModel.2.cs: it rests on
            // another product's helpers (warning switch, meme-picture filter, comment-file writer)
            // that this tree lacks, so nothing is written here.
        }
    }
}
