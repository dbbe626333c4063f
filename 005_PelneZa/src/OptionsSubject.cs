using PelneZa.Options.ViewModels;

namespace PelneZa
{
    /// <summary>
    /// 客户端选项（<see cref="IOptionsService.Options"/>）
    /// </summary>
    public class OptionsSubject
    {
        /// <summary>
        /// 关闭窗口的快捷键（<see cref="ShortcutKeyViewModel.CloseWindow"/>）
        /// </summary>
        public Mapkeys Mapkeys => ShortcutKeys.CloseWindow;

        /// <summary>
        /// 快捷键设置：选项页编辑、006 读取的那一份
        /// </summary>
        public ShortcutKeyViewModel ShortcutKeys { get; set; }
    }
}
