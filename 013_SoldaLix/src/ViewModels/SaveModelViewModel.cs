/*
 * Backs a dialog that saves the selected Max model as a library resource, together with a preview
 * image and the options the user picks. InitData must run after construction to fill the version,
 * filter-style, renderer and copy-mode lists and choose their defaults. There are three ways to
 * get the preview image: a screen capture of the dialog area, a render run through a Max script,
 * or an image pasted from the clipboard. Each of them clears ImageUrl, empties the shared resource
 * save directory and then sets ImageUrl and ImageSourceType. Save checks the inputs, removes stray
 * files from that directory, saves the scene, may prune extra files and then records a
 * SoldaLixResInfo through LiuYunKuUtil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows;
using SoldaLix.Enums;
using SoldaLix.Utils;
using SoldaLix.Models;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SoldaLix.Views;


namespace SoldaLix.ViewModels
{
    /// <summary>
    /// Setters go through NotifyBase.Set. SelGammaItem uses the bool that Set returns, so
    /// ChangeGamma runs only when Set reports true.
    /// </summary>
    public class SaveModelViewModel : SoldaLix.Utils.NotifyBase

    {

        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType type;
        /// <summary>
        /// The setter raises no change notification. The constructor sets the value to Model, and
        /// it is passed to SelectClassifyViewModel so the category tree matches this data type.
        /// </summary>
        public DataType DataType
        {
            get
            {
                return this.type;
            }
            set
            {
                type = value;
            }
        }

        private ImageSourceType imageSourceType;
        /// <summary>
        /// Records which path produced the current image (DirectGet, Render or QqPaste). The setter
        /// raises no notification, and Save copies the value into the resource record.
        /// </summary>
        public ImageSourceType ImageSourceType
        {
            get
            {
                return imageSourceType;
            }
            set
            {
                imageSourceType = value;
            }
        }

        /// <summary>
        /// Blocks a second Save from starting while the first one is still waiting on its awaits.
        /// It is set inside the try and cleared in the finally, so even a failed save releases it.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// Only creates empty collections and wires up the commands. The option lists stay empty
        /// until InitData is called, and nothing in this class fills GammaItems.
        /// </summary>
        public SaveModelViewModel()
        {
            DataType = DataType.Model;
            GammaItems = new ObservableCollection<ComBoxItemInfo>();
            MaxVersionItems = new Dictionary<int, string>();
            FilterStyleItems = new ObservableCollection<ComBoxItemInfo>();
            RendererItems = new Dictionary<int, string>();
            CopyItems = new Dictionary<int, string>();
            StartUpScreen = new RelayCommand(OnStartUpScreen);
            CloseWindow = new RelayCommand(OnCloseWindow);
            ResetPhoto = new RelayCommand(OnResetPhoto);
            SelectClassify = new RelayCommand(OnSelectClassify);
            SaveModel = new RelayCommand(Save);
            GetSelModelRenderImage = new RelayCommand(OnGetSelModelRenderImage);
            ShowQqScreenCapture = new RelayCommand(OnShowQqScreenCapture);
        }

        /// <summary>
        /// The version and copy lists are filled before this returns. GetFilterStyleList and
        /// GetMaxSelectionRenderer are async void, so their selections may still change after
        /// InitData has returned.
        /// </summary>
        public void InitData()
        {
            GetMaxExportVersionList();
            GetFilterStyleList();
            GetMaxSelectionRenderer();
            GetCopyList();
        }


        /// <summary>
        /// gamma
        /// </summary>
        private ObservableCollection<ComBoxItemInfo> gammaItems;
        public ObservableCollection<ComBoxItemInfo> GammaItems
        {
            get { return gammaItems; }
            set
            {
                Set(() => GammaItems, ref gammaItems, value);
            }
        }

        private ComBoxItemInfo selGammaItem;
        /// <summary>
        /// ChangeGamma runs only when Set returns true, so setting the same item again does not
        /// resend the gamma script.
        /// </summary>
        public ComBoxItemInfo SelGammaItem
        {
            get { return selGammaItem; }
            set
            {


                if (Set(() => SelGammaItem, ref selGammaItem, value))

                {
                    ChangeGamma(SelGammaItem);
                }
            }
        }


        /// <summary>
        /// 版本's list
        /// </summary>
        private Dictionary<int, string> maxVersionItems;
        /// <summary>
        /// Keys are Max version numbers, or 0 for the default. The selected key goes unchanged to
        /// SaveMaxScenes and into the record's MaxVersion.
        /// </summary>
        public Dictionary<int, string> MaxVersionItems
        {
            get { return maxVersionItems; }
            set { Set(() => MaxVersionItems, ref maxVersionItems, value); }
        }


        /// <summary>
        /// 用于绑定界面
        /// </summary>
        private int selMaxVersion;
        /// <summary>
        /// Holds a key of MaxVersionItems. GetMaxExportVersionList sets it to the last key it adds.
        /// </summary>
        public int SelMaxVersion
        {
            get { return selMaxVersion; }
            set
            {
                Set(() => SelMaxVersion, ref selMaxVersion, value);
            }
        }

        private Visibility photoTip;
        public Visibility PhotoTip
        {
            get { return photoTip; }
            set
            {
                Set(() => PhotoTip, ref photoTip, value);
            }
        }

        private string imageUrl;
        public string ImageUrl
        {
            get { return imageUrl; }
            set
            {
                Set(() => ImageUrl, ref imageUrl, value);
                // The tip shows whenever there is no image path (null or empty), so every place
                // that clears ImageUrl also brings the placeholder back.
                PhotoTip = string.IsNullOrEmpty(value) ? Visibility.Visible : Visibility.Collapsed;

            }
        }

        /// <summary>
        /// 模型名称
        /// </summary>
        private string modelName;
        public string ModelName
        {
            get { return modelName; }
            set
            {
                Set(() => ModelName, ref modelName, value);
            }
        }


        /// <summary>
        /// 用于绑定界面
        /// </summary>
        private string keyWords;
        public string KeyWords
        {
            get { return keyWords; }
            set
            {
                Set(() => KeyWords, ref keyWords, value);
            }
        }



        /// <summary>
        /// 分类
        /// </summary>
        private TreeNode selClassify;
        /// <summary>
        /// Save requires this node. Its Id must convert to an int, because Save passes it through
        /// Convert.ToInt32 and any exception is caught and shown to the user.
        /// </summary>
        public TreeNode SelClassify
        {
            get { return selClassify; }
            set
            {
                Set(() => SelClassify, ref selClassify, value);

            }
        }



        /// <summary>
        /// 滤镜风格
        /// </summary>
        private ObservableCollection<ComBoxItemInfo> filterStyleItems;
        public ObservableCollection<ComBoxItemInfo> FilterStyleItems
        {
            get { return filterStyleItems; }
            set
            {
                Set(() => FilterStyleItems, ref filterStyleItems, value);
            }
        }

        /// <summary>
        /// 滤镜风格-选中
        /// </summary>
        private ComBoxItemInfo selFilterStyle;
        public ComBoxItemInfo SelFilterStyle
        {
            get { return selFilterStyle; }
            set
            {
                Set(() => SelFilterStyle, ref selFilterStyle, value);
            }
        }



        /// <summary>
        /// 渲染器
        /// </summary>
        private Dictionary<int, string> rendererItems;
        public Dictionary<int, string> RendererItems
        {
            get { return rendererItems; }
            set { Set(() => RendererItems, ref rendererItems, value); }
        }

        /// <summary>
        /// //选中渲染器
        /// </summary>
        private int selRenderer;
        /// <summary>
        /// Holds a key of RendererItems: 0 for V-ray, 1 for Arnold.
        /// </summary>
        public int SelRenderer
        {
            get { return selRenderer; }
            set
            {
                Set(() => SelRenderer, ref selRenderer, value);
            }
        }


        /// <summary>
        /// 副本
        /// </summary>
        private Dictionary<int, string> copyItems;
        public Dictionary<int, string> CopyItems
        {
            get { return copyItems; }
            set
            {
                Set(() => CopyItems, ref copyItems, value);
            }
        }

        private int selCopy;
        /// <summary>
        /// Holds a key of CopyItems. A value of 2 makes Save delete every file except the image and
        /// the .max files once the scene is saved.
        /// </summary>
        public int SelCopy
        {
            get { return selCopy; }
            set
            {
                Set(() => SelCopy, ref selCopy, value);
            }
        }




        public RelayCommand StartUpScreen { get; protected set; }
        /// <summary>
        /// Runs only when a Window, a save directory and a selected model are all present. It wraps
        /// the capture between the BeforeCapture and AfterCapture scripts and stores the PNG path
        /// with source type DirectGet.
        /// </summary>
        protected async void OnStartUpScreen(object obj)
        {
            try
            {
                Window win = obj as Window;
                if (win == null)
                {
                    return;
                }

                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                bool isSelectModel = await MaxUtil.IsSelectModel();
                if (!isSelectModel)
                {
                    return;
                }

                MaxUtil.ExecuteScript("SaveModel_BeforeCapture()");
                ImageUrl = null;
                // ImageUrl is cleared before the directory is emptied, so the view drops the old
                // image before its file is deleted.
                FolderHelper.DeleteFolder(saveDir, false);
                PhotoTip = Visibility.Collapsed;

                // Waits 100 ms after the image and tip are cleared and before the screen is
                // grabbed.
                await Task.Delay(100);

                // Trims a fixed border from the window rectangle: 3 px at each side, 45 px at the
                // top and 3 px at the bottom. Example: Left 100, Top 50, 800x600 captures from
                // (103,95) with a size of 794x552.
                var image = new ScreenCapture().CaptureScreen(Convert.ToInt32(win.Left) + 3, Convert.ToInt32(win.Top) + 45, Convert.ToInt32(win.Width) - 6, Convert.ToInt32(win.Height) - 48);
                // The name has one-second resolution, and the directory was just emptied, so it
                // holds only this file.
                string photoPath = Path.Combine(saveDir, string.Format("capture_{0:yyyyMMddHHmmss}.png", DateTime.Now));
                image.Save(photoPath);

                ImageUrl = photoPath;
                ImageSourceType = ImageSourceType.DirectGet;
                MaxUtil.ExecuteScript("SaveModel_AfterCapture()");
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("截图出错", ex);
                MainMessageBox.ShowDialog("截图出错" + ex.Message, "提示");
            }
        }

        public RelayCommand CloseWindow { get; protected set; }
        protected void OnCloseWindow(object obj)
        {
            Window win = obj as Window;


            if (win == null)
            {
                return;
            }


            win.Close();
            return;


        }

        public RelayCommand ResetPhoto { get; protected set; }
        /// <summary>
        /// Only clears the path, which makes PhotoTip visible again. The image file stays in the
        /// save directory until the next capture or save removes it.
        /// </summary>
        protected void OnResetPhoto(object obj)
        {

            ImageUrl = null;

        }

        public RelayCommand SelectClassify { get; protected set; }
        /// <summary>
        /// Needs a Window to act as owner and a non-zero login handle. SelClassify is replaced only
        /// when the modal dialog returns true, so cancelling keeps the previous category.
        /// </summary>
        protected async void OnSelectClassify(object obj)
        {
            Window owner = obj as Window;
            if (owner == null)
            {
                return;
            }

            IntPtr loginHandle = await LiuYunKuUtil.IsLogin();
            if (loginHandle == IntPtr.Zero)
            {
                return;

            }

            SelectClassifyView win = new SelectClassifyView();
            SelectClassifyViewModel selTreeViewModel = new SelectClassifyViewModel(DataType);
            win.Owner = owner;
            win.DataContext = selTreeViewModel;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = win.ShowDialog();
            if (result == true)
            {
                //得到选中的分类
                SelClassify = selTreeViewModel.GetSelectNode();

            }


        }



        public RelayCommand SaveModel { get; private set; }
        /// <summary>
        /// The order is: re-entry guard, login, required fields (image, name, category), selection
        /// check, directory cleanup, scene save, optional pruning, then the database record. Any
        /// failed check returns early, and the finally still clears isSaving.
        /// </summary>
        private async void Save(object c)
        {
            Window win = c as Window;
            if (win == null)
            {
                return;
            }

            // This check sits outside the try, so a rejected second call never reaches the finally
            // that would clear the flag for the save that is still running.
            if (isSaving)
            {
                return;
            }

            try
            {
                isSaving = true;

                IntPtr loginHandle = await LiuYunKuUtil.IsLogin();
                if (loginHandle == IntPtr.Zero)
                {
                    return;

                }

                if (string.IsNullOrEmpty(ImageUrl))
                {
                    MainMessageBox.ShowDialog("请设置模型图片！", "提示");
                    return;
                }

                if (string.IsNullOrEmpty(ModelName))
                {
                    MainMessageBox.ShowDialog("请填写模型名称/素材名称！", "提示");
                    return;

                }

                if (SelClassify == null)
                {
                    MainMessageBox.ShowDialog("请选择模型分类/素材分类！", "提示");
                    return;

                }

                // The record and the saved scene use the name after GetValidPath, not the raw
                // ModelName.
                string saveName = GlobalInfo.GetValidPath(ModelName);

                bool isSelectModel = await MaxUtil.IsSelectModel();
                if (!isSelectModel)
                {
                    return;
                }

                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                // Directory.GetFiles is not recursive, so only top-level files are deleted. The
                // preview image is kept by matching its full path without regard to case.
                if (Directory.Exists(saveDir))
                {
                    string[] arr = Directory.GetFiles(saveDir);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        string subPath = arr[i];

                        if (!string.Equals(subPath, ImageUrl, StringComparison.CurrentCultureIgnoreCase))
                        {
                            FileHelper.DeleteFile(subPath);
                        }
                    }
                }

                // If the scene save reports failure, nothing is recorded and the dialog stays
                // open.
                bool isSaved = await MaxUtil.SaveMaxScenes(saveDir, saveName, SelMaxVersion);
                if (!isSaved)
                {
                    return;
                }

                // Example: the directory holds a.max, capture.png (the ImageUrl) and wood.jpg.
                // With SelCopy 2 only wood.jpg is deleted.
                if (SelCopy == 2)
                {
                    string[] arr = Directory.GetFiles(saveDir);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        string subPath = arr[i];

                        if (string.Equals(subPath, ImageUrl, StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }

                        // The extension is lower-cased first, so ".MAX" files are kept as well.
                        if (string.Equals(Path.GetExtension(subPath).ToLower(), ".max"))
                        {
                            continue;
                        }

                        FileHelper.DeleteFile(subPath);
                    }
                }

                SoldaLixResInfo resInfo = new SoldaLixResInfo();
                resInfo.Name = saveName;
                resInfo.Remarks = KeyWords;
                resInfo.ResPath = saveDir;
                resInfo.ImageUrl = ImageUrl;
                resInfo.ClassifyId = Convert.ToInt32(SelClassify.Id);
                resInfo.ClassifyName = SelClassify.Name;
                resInfo.OpenType = GlobalInfo.OpenType;
                resInfo.ImageSourceType = ImageSourceType;
                // Always written as Model, whatever the DataType property holds.
                resInfo.DataType = DataType.Model;
                // Falls back to -1 when no filter style is selected.
                resInfo.StyleId = SelFilterStyle?.Id ?? -1;
                resInfo.RendererId = SelRenderer;
                resInfo.MaxVersion = SelMaxVersion;

                bool isSuccess = await LiuYunKuUtil.SaveResInfoToDb(loginHandle, resInfo);
                // The window closes only after a successful database save. On failure it stays
                // open so the user can try again.
                if (isSuccess)
                {
                    MainMessageBox.ShowDialog("保存成功！", "提示");
                    win.Close();
                }
                else
                {
                    MainMessageBox.ShowDialog("保存失败！", "提示");
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("保存3ds出错", ex);
                MainMessageBox.ShowDialog("保存出错" + ex.Message, "提示");
            }
            finally
            {
                isSaving = false;
            }
        }



        /// <summary>
        /// 切换SelRenderer
        /// </summary>
        protected async void GetMaxSelectionRenderer()
        {

            this.RendererItems[0] = "V-ray";
            this.RendererItems[1] = "Arnold";
            bool isVRScenes = await MaxUtil.IsVrScenes();
            if (isVRScenes)
            {
                this.SelRenderer = 0;

            }
            else
            {
                this.SelRenderer = 1;

            }



        }


        /// <summary>
        /// 获取最大导出版本
        /// </summary>
        protected void GetMaxExportVersionList()
        {
            // Cleared first, so calling this again rebuilds the list instead of adding to it.
            MaxVersionItems.Clear();
            int ver = (int)GlobalInfo.MaxVersion;
            switch (ver)
            {
                case 0:
                    MaxVersionItems[0] = "默认";
                    break;
                case 2010:
                    MaxVersionItems[2010] = "2010 及更早";
                    break;
                case 2011:
                    MaxVersionItems[2010] = "2010 及更早";
                    MaxVersionItems[2011] = "2011";
                    break;
                case 2012:
                    MaxVersionItems[2010] = "2010 及更早";
                    MaxVersionItems[2011] = "2011";
                    MaxVersionItems[2012] = "最大 2012";
                    break;
                // Offers the current version and the three before it. Example: 2015 adds the keys
                // 2012, 2013, 2014 and 2015.
                default:
                    for (int i = -3; i <= 0; i++)
                    {
                        MaxVersionItems[ver + i] = string.Format("{0}", ver + i);
                    }
                    break;
            }



            // Selects the entry added last, which is the current version in each branch. For
            // example, 2015 selects 2015 and case 0 selects the default key 0.
            SelMaxVersion = MaxVersionItems.Last().Key;



        }


        /// <summary>
        /// Adds the fetched styles to FilterStyleItems without clearing it first, then selects the
        /// first one. The lists fill only after the await completes.
        /// </summary>
        private async void GetFilterStyleList()
        {
            // Gives the binding a value while the list loads. This item is never added to
            // FilterStyleItems and is replaced once the fetch returns any styles.
            SelFilterStyle = new ComBoxItemInfo(-1, "无", "无");

            List<ComBoxItemInfo> styles = await LiuYunKuUtil.GetStyleListAsync();
            foreach (ComBoxItemInfo style in styles)
            {
                FilterStyleItems.Add(style);
            }

            // When the fetch returns no styles, the "无" placeholder stays selected, and Save then
            // records its Id of -1.
            SelFilterStyle = FilterStyleItems.FirstOrDefault() ?? SelFilterStyle;
        }


        protected void GetCopyList()
        {
            // Key 1 is added only in the enterprise branch, so the non-enterprise list has keys 0
            // and 2 and SelCopy still uses 2 for the pruning mode.
            if (GlobalInfo.IsEnterprise)
            {
                //增强版
                CopyItems[0] = "普通复制";
                this.CopyItems[1] = "涉及外部链接和插件的复制";
                this.CopyItems[2] = "选中物体及材质复制";
            }
            else
            {
                CopyItems[0] = "普通复制";
                this.CopyItems[2] = "选中物体及材质复制";
            }
            SelCopy = 0;



        }


        /// <summary>
        /// Id -1 marks a placeholder entry: choosing it sends no script. After the first real
        /// choice the placeholder is removed from GammaItems, so it cannot be picked again.
        /// </summary>
        private void ChangeGamma(ComBoxItemInfo item)
        {
            if (item.Id == -1)
            {
                return;
            }

            // Sends the item's Id to the Max script SetGamma as its only argument.
            MaxUtil.ExecuteScript(string.Format("SetGamma {0}", item.Id));

            ComBoxItemInfo placeholder = GammaItems.FirstOrDefault(x => x.Id == -1);
            if (placeholder != null)
            {
                GammaItems.Remove(placeholder);
            }
        }

        public RelayCommand GetSelModelRenderImage { get; protected set; }
        /// <summary>
        /// Empties the save directory, asks Max to render the selection to a timestamped PNG and
        /// waits up to WaitMaxLongLongTime for the file to appear. ImageUrl is set only if the file
        /// exists.
        /// </summary>
        protected async void OnGetSelModelRenderImage(object obj)
        {
            try
            {
                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                bool isSelectModel = await MaxUtil.IsSelectModel();
                if (!isSelectModel)
                {
                    return;
                }

                this.ImageUrl = null;
                FolderHelper.DeleteFolder(saveDir, false);

                string photoPath = Path.Combine(saveDir, string.Format("render_{0:yyyyMMddHHmmss}.png", DateTime.Now));
                // The path is placed inside a MaxScript verbatim string (@"..."), so its
                // backslashes reach Max without escaping.
                MaxUtil.ExecuteScript("RenderSelModelImage @\"" + photoPath + "\"");

                bool isExist = await MaxUtil.WaitFileExist(photoPath, GlobalInfo.WaitMaxLongLongTime);
                if (isExist)
                {
                    this.ImageUrl = photoPath;
                    this.ImageSourceType = ImageSourceType.Render;
                }
                else
                {
                    this.ImageUrl = null;
                }

                // Runs whether or not the render file appeared. An exception before this line
                // skips it and is only logged, with no message shown.
                MaxUtil.ExecuteScript("RestoreRenderState()");
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("渲染模型图片出错", ex);
            }
        }


        public RelayCommand ShowQqScreenCapture { get; protected set; }

        /// <summary>
        /// 使用qq截图
        /// </summary>
        /// <param name="obj"></param>
        public async void OnShowQqScreenCapture(object obj)
        {
            try
            {
                BitmapSource source = System.Windows.Clipboard.GetImage();
                if (source == null)
                {
                    MainMessageBox.ShowDialog("剪贴板中没有图片！", "提示");
                    return;
                }

                string destDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(destDir))
                {
                    return;
                }

                bool isSelectModel = await MaxUtil.IsSelectModel();
                if (!isSelectModel)
                {
                    return;
                }

                this.ImageUrl = null;

                //删除已有的文件夹 
                FolderHelper.DeleteFolder(destDir, false);

                string photoPath = Path.Combine(destDir, string.Format("capture_{0:yyyyMMddHHmmss}.png", DateTime.Now));
                // The target is always 32-bit RGB. The source pixels are converted to Bgr32 before
                // they are copied into its buffer.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(source.PixelWidth, source.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                System.Drawing.Imaging.BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                var converted = new FormatConvertedBitmap(source, System.Windows.Media.PixelFormats.Bgr32, null, 0);
                // Int32Rect.Empty copies the whole image. At 4 bytes per pixel, a 100x50 image has
                // a stride of 400 and a buffer of 20000 bytes, which fits the locked bitmap data
                // exactly.
                converted.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                // The bits must be unlocked before Save can write the bitmap to disk.
                bmp.UnlockBits(data);
                bmp.Save(photoPath);

                this.ImageUrl = photoPath;
                // Failures here are only logged. ImageUrl stays null, so the photo tip shows
                // again.
                this.ImageSourceType = ImageSourceType.QqPaste;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log("粘贴截图出错", ex);
            }
        }







    }



}
