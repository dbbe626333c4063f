/*
 * Shows a one-time upgrade prompt as a modal dialog and records, in a local setting, that it has
 * been seen. ShowWindow waits a second, reads the flag and opens the dialog only while the flag is
 * not true. Both close handlers store the flag; ReSelect also refreshes the gallery through the
 * service container.
 */
using LiuYunKu;
using LiuYunKu.Win;
using PelneZa;
using System;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WpfAnimatedGif;
using System.Xml.Linq;
using System.Net.Http.Headers;
using PelneZa.Models;
using System.Windows.Threading;
using System.Net.Http;
using System.Text.Json;


namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// InspirationUpgradeView.xaml 的交互逻辑
    /// </summary>
    public partial class InspirationUpgradeView : Window
    {
        public InspirationUpgradeView()
        {
            InitializeComponent();

            // The owner must be set before showing, so CenterOwner can center on the main window.
            Owner = MyUtils.MainWindow;

            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        private void Onback(object sender, RoutedEventArgs e)
        {
            // Storing true makes later ShowWindow calls return early.
            MyUtils.SetLocalSetting(MyConstant.UpgradeInspiration, new XElement("Upgrade", true));

            Close();
        }

        public static async void ShowWindow()
        {
            await Task.Delay(1000);

            var setting = await MyUtils.GetLocalSettingAsync(MyConstant.UpgradeInspiration, "Upgrade");
            var value = setting?.Value;
            // A missing setting gives a null string, which converts to false, so the dialog still
            // shows; text other than true or false throws.
            if (Convert.ToBoolean(value))
            {
                return;
            }

            // After the awaits this may not be the UI thread, so the dialog is created through the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() => new InspirationUpgradeView().ShowDialog());
        }

        private void ReSelect(object sender, RoutedEventArgs e)
        {
            MyUtils.SetLocalSetting(MyConstant.UpgradeInspiration, new XElement("Upgrade", true));

            // The window closes first; Initialize is async void, so it runs without being awaited.
            Close();

            //从图库获取图片,当前正在运行的客户端直接切换壁纸
            Initialize();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        async void Initialize()
        {
            if (MyUtils.IsOffline)
            {
                MyLogger.Current.Log("LockWindowsRefresh", null);
                return;
            }

            var type = AppType.GalleryInspiration;
            // The same search info goes to whichever branch runs below.
            SearchResInfo info = new SearchResInfo(DataType.Configer, 0, "", null);
            var res = await MyIoc.Get<IMgService>().Invoke(MgApi.GetGallery, type);
            if (res.IsOk)
            {
                var gallery = res.Data as ScreenEx;
                if (gallery != null)
                {
                    //更新图片
                    gallery.Search(info);
                    return;
                }
            }

            // Reached when the call fails or its data is not a ScreenEx.
            if (MyIoc.Get<IMgService>().HasApi(MgApi.SetGallery))
            {
                MyIoc.Get<IMgService>().Invoke(MgApi.SetGallery, info);
            }
            else
            {
                MyIoc.Get<IMgService>().Invoke(MgApi.InitGallery, new object[] { type, info });
            }
        }
    }
}
