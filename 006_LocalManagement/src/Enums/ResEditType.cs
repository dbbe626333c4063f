namespace LocalManagement.Enums
{
    /// <summary>
    /// What a batch edit of resources changes.
    /// </summary>
    public enum ResEditType
    {
        Name,
        Tags,
        AppendTags,
        RemoveTags,
        Classify,
        Style,
        Star,
        Append,
        Modification,
    }
}
