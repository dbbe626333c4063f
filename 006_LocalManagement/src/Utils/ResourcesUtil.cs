namespace LocalManagement.Utils
{
    /// <summary>
    /// Stand-in for the hidden-string lookup the right menu calls (ResourcesUtil.GetValue(key)):
    /// the string table is not in this tree, so this decodes nothing and returns an empty string.
    /// </summary>
    public static class ResourcesUtil
    {
        public static string GetValue(string key)
        {
            return "";
        }
    }
}
