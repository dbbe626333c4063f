namespace PelneZa.Models.Api
{
    /// <summary>
    /// 插件升级包（与框架相同的安装数据）
    /// </summary>
    public class Updater
    {
        public FrameworkData FrameworkData { get; set; }
    }
}
