namespace FirstPage
{
    /// <summary>
    /// How the pay dialog takes payment: on a phone (IsMobile), by scanning a code (IsScan), or in the client.
    /// </summary>
    public static class NotEnoughtMoneyDownload
    {
        public static bool IsMobile { get; set; }

        public static bool IsScan { get; set; }
    }
}
