namespace FirstPage.Model
{
    /// <summary>
    /// State of a resource's download as the detail page shows it.
    /// </summary>
    public enum DownLoadState
    {
        None = 0,
        Wait = 1,
        Downloading = 2,
        Complete = 3,
        Error = 4
    }
}
