namespace CloudRenderWindows.Model
{
    /// <summary>
    /// BucketPortInfo.LineType values.
    /// </summary>
    public static class Render
    {
        /// <summary>
        /// The line that serves finished results through the CDN.
        /// </summary>
        public const int CDN_OSS = 1;
    }
}
