/*
 * Drives an image-to-image search panel. A picture path can come from a file dialog, a clipboard
 * paste, a drag-and-drop or a cropped screenshot, and it is stored in SearchPicturePath, whose
 * setter loads a frozen preview bitmap. SearchRes then checks the file's existence, byte size and
 * pixel dimensions. It picks a DataType from the IsModel, IsSu and IsImg flags and branches on
 * IsOnline. OnlineSearch uploads the file and publishes the returned list, while LocalSearch
 * publishes only the local path; both send a "ShowMenuControl" result through Caliburn.Micro's
 * event aggregator for another view model to show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Controls.Tailor;
using PelneZa.Enums;
using PelneZa.Models;
using RalriLia.Shared.Render;
using PelneZa.ViewModels.Detail;
using ClipboardSave = System.Windows.Forms.Clipboard;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;


namespace FirstPage.ViewModels
{
    public class ImageSearchViewModel : ScreenEx
    {
        bool _IsHome;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
        /// <summary>
        /// Setting IsHome recomputes both switch-button flags from IsOnline as it stands at that
        /// moment. A later change to IsOnline does not re-run this logic, so IsOnline has to be set
        /// before IsHome.
        /// </summary>
        public bool IsHome { get => _IsHome; set
        {
            Set(ref _IsHome, value);

            #region 切换页面

            // Example: with IsHome false and IsOnline true, only the online button is shown; with
            // both false, only the local button is shown.
            if (IsHome)
            {
                IsShowOnline = true;
                IsShowLocal = true;
            }
            else if (IsOnline)       //使用者可能会预设为在线搜图，让打开首页显示在线界面
            {
                IsShowOnline = true;
                IsShowLocal = false;
            }
            else                     //未指定首页默认首页为本地搜图
            {
                IsShowOnline = false;
                IsShowLocal = true;
            }

            #endregion
         } }

        bool _IsShowOnline, _IsShowLocal, _IsOnline, _IsLocal, _IsModel, _IsSu, _IsImg, _IsDetail, _IsShowProgressBar;
        /// <summary>
        /// 在线图片搜索 - 切换窗口按钮是否显示状态
        /// </summary>
        public bool IsShowOnline { get => _IsShowOnline; 
            set => Set(ref _IsShowOnline, value); }

        /// <summary>
        /// 站内图片搜索 - 切换窗口按钮是否显示状态
        /// </summary>
        public bool IsShowLocal { get => _IsShowLocal;
            set => Set(ref _IsShowLocal, value); }

        /// <summary>
        /// 在线图片搜索 - 是否状态被选中
        /// </summary>
        public bool IsOnline { get => _IsOnline; 
            set => Set(ref _IsOnline, value); }

        /// <summary>
        /// 站内图片搜索 - 是否状态被选中
        /// </summary>
        public bool IsLocal { get => _IsLocal; 
            set => Set(ref _IsLocal, value); }

        /// <summary>
        /// 在线图片搜索 - 模块是否显示
        /// </summary>
        public bool IsModel { get => _IsModel; set => Set(ref _IsModel, value); }

        /// <summary>
        /// 在线图片搜索 - 搜索成功是是否显示
        /// </summary>
        public bool IsSu { get => _IsSu; 
            set => Set(ref _IsSu, value); }

        /// <summary>
        /// 站内图片搜索 - 搜图结果界面 - 列表/预览展示图片模式
        /// </summary>
        public bool IsImg { get => _IsImg; 
            set => Set(ref _IsImg, value); }

        /// <summary>
        /// 站内图片搜索 - 详情弹窗是否显示
        /// </summary>
        public bool IsDetail { get => _IsDetail; 
            set => Set(ref _IsDetail, value); }

        /// <summary>
        /// 在线图片搜索 - 进度条是否显示
        /// </summary>
        public bool IsShowProgressBar { get => _IsShowProgressBar;
            set => Set(ref _IsShowProgressBar, value); }

        BitmapImage _SearchPictureBitmap;
        string _SearchPicturePath;
        /// <summary>
        /// 搜索图片BitmapImage图片
        /// </summary>
        public BitmapImage SearchPictureBitmap { get => _SearchPictureBitmap; set => Set(ref _SearchPictureBitmap, value); }

        /// <summary>
        /// 帮图片搜索框的值
        /// </summary>
        public string SearchPicturePath
        {
            get { return _SearchPicturePath; }
            set
            {
                // The preview reload is async void, so the setter returns before the bitmap
                // exists; SearchRes and the upload work from the path, never from the bitmap.
                Set(ref _SearchPicturePath, value);

                /// 绑定本地图片的值、绑定显示在图片框里
                PathToCoverImage(SearchPicturePath);
            }
        }

        /// <summary>
        /// 选择本地图片
        /// </summary>
        public RelayCommand SelectPicture => _selectPicture ?? (_selectPicture = new RelayCommand(async a =>
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            ofd.Multiselect = true;    //支持多个文件同事选择
            ofd.Title = "请选择图片";
            ofd.Filter = "选择图片(*.jpeg; *.jpg; *.gif; *.bmp; *.png;)|*.jpeg; *.jpg; *.gif; *.bmp; *.png;";

            // 只允许选择图片
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            // Only the first selected name is used, and the search starts at once, running the
            // same checks as every other entry point.
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // 获取选择文件名称
                SearchPicturePath = ofd.FileNames.First();

                // 打开搜素弹窗
                SearchRes();
            }
        }, null));

        RelayCommand _selectPicture;


        /// <summary>
        /// 绑定图片框对应图片，并压缩图片（否则图片在PC占用大量的RAM）
        /// </summary>
        /// <param name="picturePath"></param>
        async void PathToCoverImage(string picturePath)
        {
            // A null or empty path clears the preview, which is how ClearSearchPicture empties the
            // picture box.
            if (string.IsNullOrEmpty(picturePath))
            {
                SearchPictureBitmap = null;

                return;
            }

            try
            {
                //初始化新位图
                BitmapImage bitmap = new BitmapImage();

                // The bytes are read on a worker thread through Task.Run. OnLoad caching decodes
                // during EndInit, so the MemoryStream is no longer needed afterwards, and Freeze
                // makes the bitmap immutable so it can be used across threads.
                if (File.Exists(picturePath))
                {
                    //起始化位图
                    bitmap.BeginInit();
                    //设置位图为只获取一次缓存，以后引用直接获取缓存位图
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    //设置位图资源
                    bitmap.StreamSource = new MemoryStream(await Task.Run(() => File.ReadAllBytes(picturePath)));
                    //完成位图获取
                    bitmap.EndInit();
                    //冻结位图
                    bitmap.Freeze();
                }

                //将bitmap对象赋值
                SearchPictureBitmap = bitmap;
            }
            catch (Exception)
            {
                // Any read or decode failure replaces the preview with an empty BitmapImage
                // instead of keeping the previous picture.
                SearchPictureBitmap = new BitmapImage();
            }
        }

        /// <summary>
        /// 删除搜图图片
        /// </summary>
        public RelayCommand ClearSearchPicture => _clearSearchPicture ?? (_clearSearchPicture = new RelayCommand(arge =>
        {
            SearchPicturePath = null;
        }, null));
        RelayCommand _clearSearchPicture;

        /// <summary>
        /// 图片搜索框内的截图命令
        /// </summary>
        public RelayCommand TailorSearchPicture => _tailorsearchpicture ?? (_tailorsearchpicture = new RelayCommand(arage =>
        {
            // Cropping needs an existing file because the capture window is initialised from this
            // path.
            if (string.IsNullOrEmpty(SearchPicturePath)) return;

            if (!File.Exists(SearchPicturePath)) return;

            // Every invocation creates a new capture window and attaches new handlers to it.
            ScreenCaputre cut = new ScreenCaputre();
            //截图成功后的命令
            cut.ScreenCaputred += Cut_ScreenCaputred;
            //弹窗关闭后的命令
            cut.Closed += Cut_Closed;
            //控制截图窗口的尺寸大小
            cut.Initialize(30, null, SearchPicturePath, 1200, 800);
        }, null));
        RelayCommand _tailorsearchpicture;

        /// <summary>
        /// 图片搜索框内的截图功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cut_ScreenCaputred(object sender, PelneZa.Controls.Tailor.ScreenCaputredEventArgs e)
        {
            // The crop keeps the source's format family: ".png" gets a PNG encoder, and anything
            // else, including an empty extension, gets JPEG; the temp file reuses the source's
            // extension.
            string extension = Path.GetExtension(SearchPicturePath)?.ToLower();

            BitmapEncoder encoder = null;

            //png图保存为png，其余保存为jpg
            if (extension == ".png")
            {
                encoder = new PngBitmapEncoder();
            }
            else
            {
                encoder = new JpegBitmapEncoder();
            }

            // Crops under 120 in either dimension are rejected before anything is written,
            // matching the 120 floor in SearchRes, and the old path stays in place.
            if (e.BitmapFrame.Width < 120d || e.BitmapFrame.Height < 120d)
            {
                MessageBox.Show("截图尺寸不能小于120像素");
                return;
            }

            encoder.Frames.Add(BitmapFrame.Create(e.BitmapFrame));

            //截图保存的地址
            string st = Path.Combine(Path.GetTempPath(), string.Format("{0}{1}", Guid.NewGuid(), extension));

            using (FileStream fileStream = new FileStream(st, FileMode.Create))
                encoder.Save(fileStream);

            // Assigning the new path reloads the preview through the setter but does not start a
            // search.
            SearchPicturePath = st;
        }

        /// <summary>
        /// 截取图片弹窗关闭时候的命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cut_Closed(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// 在线翻图搜索 - 开始按钮命令
        /// </summary>
        public RelayCommand StartPictureSearch => _startpictureSearch ?? (_startpictureSearch = new RelayCommand(async arges =>
        {
            // These guards return silently, so a missing file shows no message here, unlike the
            // check inside SearchRes.
            if (string.IsNullOrEmpty(SearchPicturePath)) return;

            if (!File.Exists(SearchPicturePath)) return;

            SearchRes();
        }, null));
        RelayCommand _startpictureSearch;


        /// <summary>
        /// 在线翻图搜索 - 快捷键Ctrl+V
        /// </summary>
        public RelayCommand CtrlVCommand => _CtrlVcommand ?? (_CtrlVcommand = new RelayCommand(async args =>
        {
            // Sources are tried in order: clipboard text that is an existing file path, then a
            // copied file list (first entry), then bitmap data.
            string picturePath = "";

            //剪贴板内容为已存在的图片文件地址
            string text = ClipboardSave.GetText();

            if (!string.IsNullOrEmpty(text) && File.Exists(text))
            {
                picturePath = text;
            }
            else
            {
                //剪贴板内容为复制的文件
                string[] files = (string[])ClipboardSave.GetData(DataFormats.FileDrop);

                if (files != null && files.Any())
                    picturePath = files.First();
            }

            if (string.IsNullOrEmpty(picturePath))
            {
                try
                {
                    // With no bitmap on the clipboard, GetImage returns null, Save then throws
                    // into the empty catch, picturePath stays empty and the command returns at the
                    // next check.
                    var img = ClipboardSave.GetImage(); //获取剪贴板中的图片到一个image对象中 

                    //创建保存地址
                    var saveSt = Path.Combine(Path.GetTempPath(), string.Format("{0}.jpg", Guid.NewGuid()));

                    img.Save(saveSt);

                    picturePath = saveSt;
                }
                catch (Exception)
                {
                }
            }

            if (string.IsNullOrEmpty(picturePath)) return;

            this.SearchPicturePath = picturePath;

            SearchRes();            //打开搜素弹窗
        }, null));
        RelayCommand _CtrlVcommand;

        /// <summary>
        ///在线翻图搜索 - 拖拽图片到指定模块，sender DataGrid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void PathGrid_OnDrop(object sender, DragEventArgs e)
        {
            string stPicture = "";                            //用于接收转换的图片存储地址

            // For dropped files only the first path is used; any other drop is read as HTML text.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))    //若数据格式为文件类型
            {
                string[] pathArr = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (pathArr == null) return;

                stPicture = pathArr.FirstOrDefault();     //使用第一个数组中的地址，其他地址排除
            }
            else                                              //若数据格式为浏览器检索
            {
                string imgSrc = e.Data.GetData(DataFormats.Html)?.ToString();

                #region 处理下载图片的情况

                // DownPageMatcher receives the HTML text, which may be null, and its result is
                // used as a local file path; an empty result ends the drop.
                string savePath = await imgSrc.DownPageMatcher();

                if (string.IsNullOrEmpty(savePath)) return;

                stPicture = savePath;

                #endregion
            }

            if (string.IsNullOrEmpty(stPicture)) return;

            // These are the same five extensions as the file dialog filter, compared
            // case-insensitively. A name without an extension yields an empty string and falls to
            // the unsupported-format message.
            if (new[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif" }.Contains(Path.GetExtension(stPicture).ToLower()))
            {
                SearchPicturePath = stPicture;

                SearchRes();            //打开搜素弹窗
            }
            else
            {
                MessageBox.Show("不支持的图片格式");
            }
        }

        /// <summary>
        /// 图搜图 - 检查图片后按当前模式进行在线或站内搜索
        /// </summary>
        public async void SearchRes()
        {
            // Every entry point funnels here. The checks run in order: existence, byte size, then
            // opening the image.
            if (string.IsNullOrEmpty(SearchPicturePath)) return;

            if (!File.Exists(SearchPicturePath))
            {
                MessageBox.Show("图片文件不存在");
                return;
            }

            // 4194304 is 4 × 1024 × 1024 bytes, so a file of 4194305 bytes is refused.
            if (new FileInfo(SearchPicturePath).Length > 4194304L)
            {
                MessageBox.Show("图片大小不能超过4M");
                return;
            }

            int width, height;

            try
            {
                // The using block disposes the System.Drawing image, which releases the file
                // handle FromFile holds before the same path is uploaded or published. Any file
                // GDI+ cannot open lands in the catch.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(SearchPicturePath))
                {
                    width = image.Width;
                    height = image.Height;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("不支持的图片格式");
                return;
            }

            // Both sides must lie in 120..4000 inclusive: 120×4000 passes, while 119×500 or
            // 4001×200 is refused.
            if (width > 4000 || height > 4000 || width < 120 || height < 120)
            {
                MessageBox.Show("图片尺寸需在120到4000像素之间");
                return;
            }

            #region 详情弹窗打开时最小化详情窗口

            // An open detail window is minimised, and its Topmost value is read first and written
            // back after the state change.
            if (IsDetail)
            {
                var detail = WindowUtil.GetWindowDataContext<ResDetailMainViewModel>();

                if (detail != null)
                {
                    Window window = detail.Item1;
                    bool isTopmost = window.Topmost;
                    window.WindowState = WindowState.Minimized;
                    window.Topmost = isTopmost;
                }
            }

            #endregion

            // Later flags override earlier ones: with IsModel and IsImg both true the type is Img,
            // and with none set it stays Anime.
            DataType resType = DataType.Anime;

            if (IsModel)
                resType = DataType.Model;

            if (IsSu)
                resType = DataType.Su;

            if (IsImg)
                resType = DataType.Img;

            // IsOnline chooses the upload path. Otherwise LocalSearch runs; being async void, it
            // is not awaited.
            if (IsOnline)
            {
                await OnlineSearch(resType);
            }
            else
            {
                LocalSearch(resType);
            }
        }

        /// <summary>
        /// 在线资源 - 图搜图 - async Task OnlineSearch 
        /// </summary>
        /// <param name="restype">资源类型</param>
        public async System.Threading.Tasks.Task OnlineSearch(DataType restype)
        {
            // Every return after this point must clear IsShowProgressBar, as the failure branch
            // below does; an upload that can't be sent (no server) comes back as a failed result
            // and takes that branch.
            IsShowProgressBar = true;

            // The file is sent under the field name "file", with the resource type passed as its
            // integer value in _Type.
            WebResult<ResLstDto> webResult = await GlobalInfo.Web.HttpUploadFile<ResLstDto>(ResUrl.SotuUrl,
                                                                                                     new Dictionary<string, List<string>>()
                                                                                                     {
                                                                                                         { "file", new List<string>() { SearchPicturePath } }
                                                                                                     },
                                                                                                     new { _Type = (int)restype });


            if (!webResult.IsOk)
            {
                MessageBox.Show(webResult.msg, "JALRINIX 资源库工具", MessageBoxButton.OK, MessageBoxImage.Warning);

                IsShowProgressBar = false;

                return;
            }

            // A non-empty match list also passes its LLID values joined by commas, such as
            // "12,57,90", to SauceNaoIqdb.SearchRes along with the type and 4.
            if (webResult.data.list.Count > 0)
            {
                SauceNaoIqdb.SearchRes(string.Join(",", webResult.data.list.Select(_ => _.LLID)), restype, 4);
            }

            // The result is published even when the list is empty. ResLst and Data carry the same
            // response object, and OtherValue carries the local path.
            var realResult = new Result<MainShowMenuControlInfo>("ShowMenuControl", new MainShowMenuControlInfo()
            {
                ShowType = HomeMenuType.SpecifyOnlineResShow,
                IsSpecify = true,
                ClassId = DataType.All,
                ResLst = webResult.data,
                DataType = restype,
                Data = webResult.data,
                IsSucceed = true,
                OtherValue = SearchPicturePath
            });

            // The matches go out as a given list: the home page (MainViewModel.HandleAsync,
            // OpenOnlineRes) hands them to an online section, whose list shows them.
            await IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(realResult);

            IsShowProgressBar = false;
        }

        /// <summary>
        /// 打开图片搜索窗口 - 站内资源 - 查询图片关联的动漫表，在线资源直接使用的SauceNaoIqdb.SearchRes方法
        /// </summary>
        /// <param name="resType"></param>
        public async void LocalSearch(DataType resType)
        {
            // No upload happens here: the published info carries the type, plus the local path in
            // both ImageUrl and OtherValue.
            var showMenuControlInfo = new MainShowMenuControlInfo()
            {
                ShowType = HomeMenuType.SpecifyOnlineResShow,
                IsSpecify = true,
                ClassId = DataType.All,
                DataType = resType,
                IsSucceed = true,
                ImageUrl = SearchPicturePath,
                OtherValue = SearchPicturePath
            };

            var realResult = new Result<MainShowMenuControlInfo>("ShowMenuControl", showMenuControlInfo);

            await IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(realResult);

            // After publishing, the main window is activated, then this view model's own view if
            // it is a Window. GetView gives null when no view is attached, and the check skips
            // that case.
            System.Windows.Application.Current.MainWindow.Activate();

            Window window = GetView() as Window;

            if (window != null)
            {
                window.Activate();
            }
        }
    }
}
