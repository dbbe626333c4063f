/*
 * Runs once at construction: it reads up to three numbered JSON files from a Data folder and turns
 * each entry into a MyImage with its aspect ratio, URL, file number and a bitmap from
 * CreateImageSource. The gathered list is bound to the list box, and the out-form handler binds
 * that same list again.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MImageWaterfallView.Controls
{
    /// <summary>
    /// MImageDemo.xaml 的交互逻辑
    /// </summary>
    public partial class MImageDemo : UserControl
    {
        #region LifeCycle
        public MImageDemo()
        {
            InitializeComponent();
            index = 1;
            lmmList = new List<MyImage>();
            GetData();
        }
        #endregion
        #region Methods
        private void GetData()
        {
            var folder = "Data";
            // The index field starts at 1 and this loop leaves it at 4, so any later call loads
            // nothing. Missing files are skipped silently.
            for (; index < 4; index++)
            {
                var path = $"{folder}\\{index}.json";
                if (File.Exists(path))
                {
                    var r = JsonConvert.DeserializeObject<TestDemo>(File.ReadAllText(path));
                    var list = r.Data.List.Select(vm =>
                    {
                        // For a 650 by 325 entry the ratio is 2.0, and 650 is passed below.
                        var image = new MyImage() { AspectRatio = vm.ImgWidth * 1.0 / vm.ImgHeight, Url = vm.ImgUrl };
                        image.ImageIndex = index.ToString();
                        image.BitmapImage = MImageWaterfallView.Tools.MImageHelper.CreateImageSource(vm.ImgWidth * 1.0 / vm.ImgHeight * 325, vm.ImgUrl);
                        return image;
                    });
                    // AddRange enumerates the lazy Select straight away, so ImageIndex captures
                    // the current file number.
                    lmmList.AddRange(list);
                }
            }
            listbox.ItemsSource = lmmList;
        }
        #endregion
        #region EventHandlers
        private void InFormSampleClick(object sender, RoutedEventArgs e)
        {
        }
        private void OutFormSampleClick(object sender, RoutedEventArgs e)
        {
            listbox.ItemsSource = lmmList;
        }
        #endregion
        #region Fields
        private int index;
        private List<MyImage> lmmList;
        #endregion
    }
}
