namespace FirstPage
{
    /// <summary>
    /// A shortcut tool of the tools panel (shortcut_tool).
    /// </summary>
    public class ToolboxItem
    {
        public int id { get; set; }
        public string title { get; set; }
        public string path { get; set; }
        public int min_version { get; set; }
    }
}
