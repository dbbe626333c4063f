namespace FirstPage
{
    public static class LLIDHelper
    {
        /// <summary>
        /// The alias shown for a resource id: the id in plain digits.
        /// </summary>
        public static string GetLLIDAlias(int id) => id.ToString();
    }
}
