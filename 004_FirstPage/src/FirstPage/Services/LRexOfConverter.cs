namespace FirstPage
{
    /// <summary>
    /// Kind keys of a file-list row (CommonModel.Data1), which the list's converter turns into its icon.
    /// </summary>
    public static class LRexOfConverter
    {
        public const string FileFolder = "folder";
        public const string FileFile = "file";
    }
}
