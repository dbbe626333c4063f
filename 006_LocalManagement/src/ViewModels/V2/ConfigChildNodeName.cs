namespace LocalManagement.Enums
{
    /// <summary>
    /// 本地插件配置的子节点名称
    /// </summary>
    public enum ConfigChildNodeName
    {
        /// <summary>
        /// 图片列表缩放
        /// </summary>
        ImageListZoom,

        /// <summary>
        /// 显示最小预览最大图
        /// </summary>
        ShowMinPreviewMaximage,
    }
}
