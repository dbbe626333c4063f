namespace FirstPage
{
    public static class LLIDHelper
    {
        /// <summary>
        /// The alias shown for a resource id: the id in plain digits.
        /// </summary>
        public static string GetLLIDAlias(int id) => id.ToString();

        /// <summary>
        /// The home page's filters for a resource's tags: one filter per distinct tag.
        /// </summary>
        public static System.Collections.Generic.List<string> GetFilters(System.Collections.Generic.List<string> tags)
        {
            return tags == null ? new System.Collections.Generic.List<string>() : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(tags));
        }
    }
}
