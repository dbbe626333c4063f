/*
 * Keeps the DataType given at construction in a private read-only property and defines no other
 * behaviour.
 */
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd._3DL
{
    /// <summary>
    /// 3DL添加界面类
    /// </summary>
    public class ThreeDLAddViewModel : ScreenEx
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public ThreeDLAddViewModel(DataType dataType)
        {
            this.DataType = dataType;
        }

        private DataType DataType { get; }
    }
}
