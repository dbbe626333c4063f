namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the host's global hotkey table the list binds its "open search box" key into.
    /// That table and the search box it opens exist nowhere in these files, so nothing is bound.
    /// </summary>
    internal static class InternalGlobalRegKeys
    {
        public static void BindShowSearchBox(object viewModel)
        {
        }
    }
}
