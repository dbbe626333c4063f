namespace SyviLix.Implements
{
    /// <summary>
    /// 已安装的插件及其升级设置（保存在配置文件的 SysPlugins 下）
    /// </summary>
    public class PluginInfo
    {
        public int AppId { get; set; }

        public string Key { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// 自动升级
        /// </summary>
        public bool AutoUpgrade { get; set; }

        /// <summary>
        /// 升级后删除老版本
        /// </summary>
        public bool DelOldVersion { get; set; }

        /// <summary>
        /// 为 1 时退出后重新启动
        /// </summary>
        public int AutoStart { get; set; }

        /// <summary>
        /// 插件程序
        /// </summary>
        public string RunExe { get; set; }
    }
}
