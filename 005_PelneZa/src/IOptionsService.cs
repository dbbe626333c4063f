namespace PelneZa
{
    /// <summary>
    /// Options holds the values and Config the XML store; initialise before reading Options.
    /// </summary>
    public interface IOptionsService
    {
        /// <summary>
        /// 选项
        /// </summary>
        OptionsSubject Options { get; set; }

        /// <summary>
        /// xml配置类
        /// </summary>
        XmlConfigUtil Config { get; set; }

        /// <summary>
        /// 初始化选项数据
        /// </summary>
        void InitializationOptionsService();

        /// <summary>
        /// 程序退出保存选项的数据
        /// </summary>
        void SaveOptionsData();
    }
}
