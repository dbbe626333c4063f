namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// Stand-in for the localized-text class the batch-select dialog reads its texts from. It
    /// decodes nothing: every entry is an empty string.
    /// </summary>
    internal static class S
    {
        internal static class BatchSelect
        {
            public static string DisplayName => string.Empty;
            public static string NoSelectedMsg => string.Empty;
            public static string DeleteSureMsg => string.Empty;
        }

        internal static class AddSureEx
        {
            public static string SuccessAdded => string.Empty;
            public static string SuccessAddedEx => string.Empty;
        }
    }
}
