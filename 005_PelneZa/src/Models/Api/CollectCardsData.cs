namespace PelneZa.Models.Api
{
    /// <summary>
    /// 动态的收藏状态
    /// </summary>
    public class CollectCardsData
    {
        public bool IsCollect { get; set; }
    }
}
