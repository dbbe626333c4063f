using PelneZa.Options.ViewModels;

namespace PelneZa
{
    /// <summary>
    /// 客户端选项（<see cref="IOptionsService.Options"/>）
    /// </summary>
    public class OptionsSubject
    {
        /// <summary>
        /// 快捷键
        /// </summary>
        public Mapkeys Mapkeys { get; set; }
    }
}
