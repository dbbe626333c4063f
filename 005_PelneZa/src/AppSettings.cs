namespace PelneZa
{
    /// <summary>
    /// 客户端的界面设置（<see cref="CommonStaticProperty.MyAppSettings"/>）
    /// </summary>
    public class AppSettings : NotifyBase
    {
        private int _itemPanelHug;

        /// <summary>
        /// 资源面板每项的大小
        /// </summary>
        public int ItemPanelHug
        {
            get => _itemPanelHug;
            set => Set(ref _itemPanelHug, value);
        }
    }
}
