using PelneZa;
using LocalManagement.ViewModels.V2.Root.DynamicContent;

namespace LocalManagement.ViewModels.V2.Root
{
    /// <summary>
    /// 【 动态列表 】右侧内容
    /// </summary>
    public class DynamicContentViewModel : ScreenEx
    {
        private readonly DataType _dataType;
        private object _dynamicContent;

        /// <summary>
        /// 动态内容（云盘空间）
        /// </summary>
        public object DynamicContent
        {
            get => _dynamicContent;
            set => Set(ref _dynamicContent, value);
        }

        public DataType DataType => _dataType;

        public DynamicContentViewModel(DataType dataType)
        {
            _dataType = dataType;
            DynamicContent = new CloudDiskViewModel();
        }
    }
}
