namespace LocalManagement
{
    /// <summary>
    /// Field names of the enterprise server's records.
    /// </summary>
    public static class DBConst
    {
        public const string Id = "Id";

        public const string Name = "Name";

        public const string ParentId = "ParentId";

        public const string DefaultLib = "DefaultLib";
    }
}
