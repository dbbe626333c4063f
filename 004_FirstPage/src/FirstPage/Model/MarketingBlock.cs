namespace FirstPage
{
    /// <summary>
    /// A marketing block of the tools panel (marketing_area).
    /// </summary>
    public class MarketingBlock
    {
        public int id { get; set; }
        public string title { get; set; }
        public string src { get; set; }
        public int min_version { get; set; }
    }
}
