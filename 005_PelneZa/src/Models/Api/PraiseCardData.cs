namespace PelneZa.Models.Api
{
    /// <summary>
    /// 动态的点赞数据
    /// </summary>
    public class PraiseCardData
    {
        public bool IsPraise { get; set; }

        public int Count { get; set; }
    }
}
