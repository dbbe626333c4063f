/*
 * Gathers panorama images and publishing options in a Caliburn.Micro screen, then hands them on as
 * a new PanoramaData. Images reach RenderCollections by three routes: the footage library dialog,
 * drag and drop, and a file dialog. The two file routes check each path with IsValidPanoramaImage
 * on a background task and add the accepted images through the UI dispatcher. After each import,
 * Name is filled from the first image if it is blank. Commit tidies Name, runs ValidateInput,
 * builds NewPanorama, publishes this view model on the event aggregator and closes the screen,
 * while Reset puts the inputs back to their defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using PelneZa;
using Panorama.Models;

namespace Panorama.ViewModels
{
    public class CompositeViewModel : Screen
    {
        private ObservableCollection<PanoramaDataImage> _RenderCollections;

        private string _Name;

        private ObservableCollection<PanoramaType> _TypeCollections;

        private PanoramaType _TypeSelected;

        private bool _PublishToOfficial;

        private bool _PublishToOwner;

        private string _OwnerContent;

        /// <summary>
        /// Stays null until Commit passes validation and fills it.
        /// </summary>
        private PanoramaData _NewPanorama;

        /// <summary>
        ///     新全景
        /// </summary>
        public PanoramaData NewPanorama
        {
            get => _NewPanorama;
            // A plain assignment with no change notification, unlike the other properties, since
            // the view model is published only after this is set.
            set => _NewPanorama = value;
        }

        public ObservableCollection<PanoramaDataImage> RenderCollections
        {
            get => _RenderCollections;
            set => Set(ref _RenderCollections, value);
        }

        /// <summary>
        ///     名称
        /// </summary>
        public string Name
        {
            get => _Name;
            set => Set(ref _Name, value);
        }

        public ObservableCollection<PanoramaType> TypeCollections
        {
            get => _TypeCollections;
            set => Set(ref _TypeCollections, value);
        }

        public PanoramaType TypeSelected
        {
            get => _TypeSelected;
            set => Set(ref _TypeSelected, value);
        }

        /// <summary>
        ///     发布官方
        /// </summary>
        public bool PublishToOfficial
        {
            get => _PublishToOfficial;
            set => Set(ref _PublishToOfficial, value);
        }

        /// <summary>
        ///     发布租户
        /// </summary>
        public bool PublishToOwner
        {
            get => _PublishToOwner;
            set => Set(ref _PublishToOwner, value);
        }

        public string OwnerContent
        {
            get => _OwnerContent;
            set => Set(ref _OwnerContent, value);
        }

        public CompositeViewModel(ObservableCollection<PanoramaType> panoramas)
        {
            _RenderCollections = new ObservableCollection<PanoramaDataImage>();
            _Name = string.Empty;
            _TypeCollections = new ObservableCollection<PanoramaType>();
            _OwnerContent = "发布到本系统";
            // Copies the supplied items into a new collection, so the Remove below leaves the
            // caller's collection untouched.
            TypeCollections = new ObservableCollection<PanoramaType>(panoramas);
            // The first entry of the supplied type list (the "None" entry) is dropped. With no
            // types left, none is selected and ValidateInput asks for one.
            TypeCollections.Remove(TypeCollections.FirstOrDefault());

            //默认选第一个
            TypeSelected = TypeCollections.FirstOrDefault();
            //是否是租户
            OwnerContent = GlobalInfo.IsEnterprise ? "发布到本系统" : "发布到本系统";
        }

        /// <summary>
        /// 素材库
        /// </summary>
        public async void FootageLibView()
        {
            var footageLib = new FootageLibViewModel();
            // These entries are passed to the window manager as settings for the dialog window.
            var settings = new Dictionary<string, object>();
            settings.Add("Width", 860);
            settings.Add("Height", 610);
            settings.Add("Topmost", true);
            settings.Add("ResizeMode", ResizeMode.NoResize);
            settings.Add("ShowInTaskbar", true);

            var result = await GlobalInfo.WindowManager.ShowDialogAsync(footageLib, null, settings);
            // Only an explicit true continues; false or a null dialog result returns.
            if (result != true)
                return;

            Mouse.OverrideCursor = Cursors.Wait;
            // The loop runs off the UI thread, and each Add is sent back through the dispatcher
            // because WPF bindings need ObservableCollection changes raised on the UI thread.
            await Task.Factory.StartNew(() =>
            {
                // Only footage items marked Selected in the dialog are copied, keeping their id,
                // image and name.
                var footages = footageLib.FootageCollections.Where(w => w.Selected);
                foreach (var footage in footages)
                {
                    var model = new PanoramaDataImage
                    {
                        id = footage.Id,
                        img = footage.Image,
                        name = footage.Name
                    };
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RenderCollections.Add(model);
                    });
                }
            });
            Mouse.OverrideCursor = null;

            // A blank or whitespace Name takes the name of the first image in the list, which may
            // be one that was already there before this import.
            if (RenderCollections.FirstOrDefault() != null && (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name)))
                Name = RenderCollections.First().name;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="i"></param>
        public void RenderRemove(PanoramaDataImage i)
        {
            RenderCollections.Remove(i);
        }

        /// <summary>
        /// 导入拖拽文件
        /// </summary>
        /// <param name="e"></param>
        public async void DragImportFiles(DragEventArgs e)
        {
            // GetData returns null when the drop is not a file list, and nothing is imported then.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files == null)
                return;
            var list = new List<string>();

            foreach (var file in files)
            {
                // A dropped folder adds only its top-level .jpg files and then its .png files,
                // with no subfolders and no tip for other files in it.
                if (Directory.Exists(file))
                {
                    list.AddRange(Directory.GetFiles(file, "*.jpg"));
                    list.AddRange(Directory.GetFiles(file, "*.png"));
                    continue;
                }

                if (!File.Exists(file))
                    continue;

                // Loose files are matched on a lower-cased extension, so "PHOTO.PNG" is accepted,
                // and every other extension shows a tip once per file.
                if (file.ToLower().EndsWith(".jpg") || file.ToLower().EndsWith(".png"))
                {
                    list.Add(file);
                }
                else
                {
                    GlobalInfo.Tip.ShowCenterTip("请选择jpg或png格式的图片。");
                }
            }

            if (list.Count == 0)
                return;

            Mouse.OverrideCursor = Cursors.Wait;
            await Task.Factory.StartNew(() =>
            {
                foreach (var t in list)
                {
                    // Paths that fail the ratio or size check are skipped, and the tip for them
                    // comes from IsValidPanoramaImage.
                    if (!IsValidPanoramaImage(t))
                        continue;

                    var panoramaDataImage = new PanoramaDataImage();
                    // Files added from disk get id 0, unlike library footage, which keeps its own
                    // id.
                    panoramaDataImage.id = 0;
                    panoramaDataImage.img = t;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        RenderCollections.Add(panoramaDataImage);
                    });
                }
            });
            Mouse.OverrideCursor = null;

            // With a first image at "lake.png", a blank Name becomes "lake".
            if (RenderCollections.FirstOrDefault() != null && (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name)))
                Name = Path.GetFileNameWithoutExtension(RenderCollections.First().img);
        }

        /// <summary>
        /// 导入文件
        /// </summary>
        public async void SelectedImportFiles()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            //设置文件扩展名过滤器
            openFileDialog.Filter = "图片文件(*.jpg)|*.jpg";
            openFileDialog.Title = "选择全景图片";
            //是否支持同时选择多个文件
            openFileDialog.Multiselect = true;
            //是否可以选择有效的Windows快捷方式
            openFileDialog.DereferenceLinks = true;
            //是否检查文件是否存在
            openFileDialog.CheckFileExists = true;
            //禁止选择非法路径
            openFileDialog.ValidateNames = true;
            //如果选择并点击OK
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await Task.Factory.StartNew(() =>
                {
                    // The selected paths are read after the modal dialog has closed, so the task
                    // works on a finished list.
                    var files = openFileDialog.FileNames.ToList();
                    foreach (var file in files)
                    {
                        if (!IsValidPanoramaImage(file))
                            continue;

                        var panoramaDataImage = new PanoramaDataImage();
                        panoramaDataImage.id = 0;
                        panoramaDataImage.img = file;

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            RenderCollections.Add(panoramaDataImage);
                        });
                    }
                });
                Mouse.OverrideCursor = null;

                if (RenderCollections.FirstOrDefault() != null && (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name)))
                    Name = Path.GetFileNameWithoutExtension(RenderCollections.First().img);
            }
        }

        public void ToWeb(string url)
        {
            IoC.Get<IBrowserService>().Open(url);
        }

        public void ToOwnerPage()
        {
            // Non-enterprise users open a login page under ApiAddress.Work with their token and
            // refresh token in the query, and a missing UserInfo leaves refresh_token empty in the
            // string. Enterprise users open the device-client page under ApiAddress.VR.
            if (!GlobalInfo.IsEnterprise)
                IoC.Get<IBrowserService>().Open(ApiAddress.Work + $"/user/login?token={GlobalInfo.UserToken}&refresh_token={GlobalInfo.UserInfo?.refresh_token}");
            else
                IoC.Get<IBrowserService>().Open(ApiAddress.VR + "/user/device-client");
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            Name = string.Empty;

            // The list is cleared in place, so the same collection instance stays bound.
            RenderCollections.Clear();

            // The default is the first remaining type (none when the list is empty), the same one
            // chosen in the constructor.
            TypeSelected = TypeCollections.FirstOrDefault();

            PublishToOfficial = false;

            PublishToOwner = false;
        }

        /// <summary>
        /// 发布全景
        /// </summary>
        public void Commit()
        {
            // An empty name becomes "无标题", which the second check in ValidateInput rejects, and a
            // whitespace-only name trims to "", which the first check rejects.
            Name = string.IsNullOrEmpty(Name) ? "无标题" : Name.Trim();

            if (!ValidateInput())
                return;

            NewPanorama = new PanoramaData();
            NewPanorama.Name = Name;
            // TypeSelected cannot be null here, because ValidateInput has already returned false
            // for that case.
            NewPanorama.Type = TypeSelected.Id;
            NewPanorama.TypeName = TypeSelected.Name;
            NewPanorama.PublishOfficial = PublishToOfficial;
            NewPanorama.PublishPrivate = PublishToOwner;

            // The message is this view model itself, so handlers read NewPanorama and the publish
            // flags from it. The call is not awaited, and closing is requested right after.
            GlobalInfo.Aggregator.PublishOnUIThreadAsync(this);

            TryCloseAsync();
        }

        private bool IsValidPanoramaImage(string filePath)
        {
            // The file is opened and decoded in full just to read its dimensions. A file that is
            // not a valid image makes Image.FromStream throw, and such a file is rejected.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                bool b2;
                try
                {
                    // The stream is decoded into a System.Drawing image to read its width and
                    // height.
                    using (var pngImage = Image.FromStream(fileStream))
                    {
                        // Integer division checks the ratio, so 4000×2000 gives 2 and passes,
                        // 4999×2000 also gives 2, and 3000×2000 gives 1 and fails.
                        b2 = (pngImage.Width / pngImage.Height) == 2;
                    }
                }
                catch (ArgumentException)
                {
                    return false;
                }
                // This method runs on a background task, so tips are shown through the dispatcher,
                // and a file can raise both the ratio tip and the size tip.
                if (!b2)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        GlobalInfo.Tip.ShowCenterTip("请选择的文件是360度全景图。");
                    });
                }

                // Whole kilobytes must be at most 30719, so a file passes only if it is under
                // 31,457,280 bytes: 31,457,279 bytes gives 30719 and passes, while exactly
                // 31,457,280 gives 30720 and fails.
                bool size = (new FileInfo(filePath)).Length / 1024 <= 30719;
                if (!size)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        GlobalInfo.Tip.ShowCenterTip("图片太大，文件已经超出大小范围。");
                    });
                }

                // The file is accepted only if both checks pass, and every other path falls
                // through to false.
                if (b2 && size)
                {
                    return true;
                }
            }

            return false;
        }

        private bool ValidateInput()
        {
            // IsNullOrWhiteSpace also covers the null and empty cases.
            if (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name))
            {
                GlobalInfo.Tip.ShowCenterTip("全景名称不能为空。");
                return false;
            }

            // Any name containing "无标题" is rejected, including the default that Commit puts in
            // place of an empty name.
            if(Name.IndexOf("无标题") > -1)
            {
                GlobalInfo.Tip.ShowCenterTip("请为全景起一个有意义的名称。");
                return false;
            }

            if (TypeSelected == null)
            {
                GlobalInfo.Tip.ShowCenterTip("请选择类型。");
                return false;
            }

            // At least one image is required, from any of the three import routes.
            if(RenderCollections.Count <= 0)
            {
                GlobalInfo.Tip.ShowCenterTip("请添加至少一个图片。");
                return false;
            }
            return true;
        }

    }
}
