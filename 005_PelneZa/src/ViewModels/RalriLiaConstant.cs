namespace PelneZa.ViewModels
{
    public static class RalriLiaConstant
    {
        /// <summary>
        /// 搜索记录表
        /// </summary>
        public const string DB_SEARCH_STOCK_TABLE = "search_stock";
    }
}
