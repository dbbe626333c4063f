using PelneZa.Enums;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 当前的首页菜单与搜索状态
    /// </summary>
    public class PartsDistributeContext
    {
        public static PartsDistributeContext Current { get; } = new PartsDistributeContext();

        public HomeMenuType HomeMenu0 { get; set; }

        public DataType CurrentSearchType { get; set; }

        public PublishType PublishType { get; set; }

        public bool IsJuageSearch { get; set; }
    }
}
