using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Connect;
using LocalManagement.Models.Constant;
using LocalManagement.Models.DownloaderService;
using LocalManagement.Models.HttpRequest;
using LocalManagement.Models.Manga;
using LocalManagement.Models.RESTService;
using LocalManagement.Models.Shell;
using LocalManagement.Models.Static.StaticItem;
using LocalManagement.Models.Utils;
using LocalManagement.ViewModels.AddManagement;
using LocalManagement.ViewModels.LoginManage;
using LocalManagement.ViewModels.MyAdd.AddControl;
using LocalManagement.ViewModels.MyAdd.AddControl.AddControlChanged;
using LocalManagement.ViewModels.MyAdd.AddTaskFiles;
using LocalManagement.ViewModels.MyAdd.CheckWindow;
using LocalManagement.ViewModels.MyAdd.MakeUp;
using LocalManagement.ViewModels.MyControl;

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
            // The data type is fixed for this view-model's lifetime, since the property has only a
            // getter.
            this.DataType = dataType;
            // Runs after the data type is stored, so anything created here can already read it.
            this.PropertyValueCreater(false, "AddControlLocalVM");
        }

        private DataType DataType { get; }
    }
}
