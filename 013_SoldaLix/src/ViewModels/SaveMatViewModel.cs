/*
 * Backs a dialog that saves the material currently selected in the Max host as a resource. The
 * user takes a preview image from one of three sources, enters a name and keywords, and picks a
 * classification and a renderer. Each of the three image commands fetches the resource save
 * directory, checks that a material is selected, and runs FolderHelper.DeleteFolder on that
 * directory. It then writes a jpg there and records it in ImageUrl and ImageSourceType. OnSaveMat
 * validates the fields, has MaxUtil save the material into the same directory, and sends a
 * SoldaLixResInfo built from this view model's state to LiuYunKuUtil.SaveResInfoToDb.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using SoldaLix.Enums;
using SoldaLix.Models;
using SoldaLix.Utils;
using SoldaLix.Views;
using Path = System.IO.Path;

namespace SoldaLix.ViewModels
{
    /// <summary>
    /// 保存材质 vm
    /// </summary>
    public class SaveMatViewModel : NotifyBase
    {
        public SaveMatViewModel()
        {
            // The dictionary must exist before GetMaxSelectionRenderer runs, because that method
            // writes its keys into it.
            RendererItems = new Dictionary<int, string>();
            CloseWindow = new RelayCommand(OnCloseWindow);
            SelectClassify = new RelayCommand(OnSelectClassify);
            OpenMaterialEditor = new RelayCommand(OnOpenMaterialEditor);
            GetSelMatImage = new RelayCommand(OnGetSelMatImage);
            GetSelMatRenderImage = new RelayCommand(OnGetSelMatRenderImage);
            ShowQqScreenCapture = new RelayCommand(OnShowQqScreenCapture);
            SaveMat = new RelayCommand(OnSaveMat);
            // This async void call is not awaited, so the constructor returns before the renderer
            // check finishes. SelRenderer stays at its default 0 until MaxUtil.IsVrScenes
            // completes.
            GetMaxSelectionRenderer();
        }

        /// <summary>
        /// 图片获取来源
        /// </summary>
        private ImageSourceType _imageSourceType;

        public ImageSourceType ImageSourceType
        {
            get => _imageSourceType;
            // This setter assigns the field directly and raises no change notification, unlike the
            // other properties. It is set only after an image has been written successfully.
            set => _imageSourceType = value;
        }

        /// <summary>
        /// 图片url
        /// </summary>
        private string _imageUrl;

        public string ImageUrl
        {
            get => _imageUrl;
            // Setting this to null clears the preview binding. The image commands do this before
            // touching the save directory, so the view never points at a file that is about to be
            // removed.
            set => Set(nameof(ImageUrl), ref _imageUrl, value);
        }

        /// <summary>
        /// 材质名称
        /// </summary>
        private string _matName;

        /// <summary>
        /// 材质名称
        /// </summary>
        public string MatName
        {
            get => _matName;
            set => Set(nameof(MatName), ref _matName, value);
        }

        /// <summary>
        /// 关键词
        /// </summary>
        private string _keyWords;

        /// <summary>
        /// 关键词
        /// </summary>
        public string KeyWords
        {
            get => _keyWords;
            set => Set(nameof(KeyWords), ref _keyWords, value);
        }

        /// <summary>
        /// 选择的分类
        /// </summary>
        private TreeNode _selClassify;

        /// <summary>
        /// 选择的分类
        /// </summary>
        public TreeNode SelClassify
        {
            get => _selClassify;
            set => Set(nameof(SelClassify), ref _selClassify, value);
        }

        /// <summary>
        /// Keys are renderer ids. The selected key is stored as RendererId when the material is
        /// saved.
        /// </summary>
        private Dictionary<int, string> _rendererItems;
        /// <summary>
        /// 渲染器列表
        /// </summary>
        public Dictionary<int, string> RendererItems
        {
            get => _rendererItems;
            set => Set(nameof(RendererItems), ref _rendererItems, value);
        }

        /// <summary>
        /// 选择的渲染器
        /// </summary>
        private int _selRenderer;

        /// <summary>
        /// 选择的渲染器
        /// </summary>
        public int SelRenderer
        {
            get => _selRenderer;
            // Holds a key of RendererItems. In this file that is 0 for VRay and 1 for Scanline.
            set => Set(nameof(SelRenderer), ref _selRenderer, value);
        }

        /// <summary>
        ///     关闭窗口命令
        /// </summary>
        private RelayCommand _closeWindow;
        /// <summary>
        ///     关闭窗口命令
        /// </summary>
        public RelayCommand CloseWindow { get => _closeWindow; private set => _closeWindow = value; }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void OnCloseWindow(object obj)
        {
            // The command parameter is expected to be the owning window. Any other value makes the
            // command do nothing.
            var window = obj as Window;
            window?.Close();
        }

        /// <summary>
        ///     选择分类命令
        /// </summary>
        private RelayCommand _selectClassify;
        /// <summary>
        ///     选择分类命令
        /// </summary>
        public RelayCommand SelectClassify { get => _selectClassify; private set => _selectClassify = value; }

        /// <summary>
        /// 选择分类
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSelectClassify(object obj)
        {
            var window = obj as Window;
            if (window == null)
            {
                return;
            }

            // IntPtr.Zero means no login handle was obtained, so the picker is not opened and
            // nothing is shown here.
            IntPtr loginHandle = await LiuYunKuUtil.IsLogin();
            if (loginHandle == IntPtr.Zero)
            {
                return;
            }

            var selClassifyView = new SelectClassifyView();
            var selectClassifyViewModel = new SelectClassifyViewModel(DataType.Material);
            selClassifyView.Owner = window;
            selClassifyView.DataContext = selectClassifyViewModel;
            // ShowDialog blocks until the picker closes. SelClassify changes only on a true
            // result, so cancelling keeps the earlier choice.
            bool? isOk = selClassifyView.ShowDialog();
            if (isOk == true)
            {
                SelClassify = selectClassifyViewModel.GetSelectNode();
            }
        }

        /// <summary>
        ///     打开材质编辑器命令
        /// </summary>
        public RelayCommand OpenMaterialEditor { get; private set; }

        /// <summary>
        /// 打开材质编辑器命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenMaterialEditor(object obj)
        {
            // Sends the script call and returns at once. Nothing here checks whether the editor
            // opened.
            MaxUtil.ExecuteScript("MaterialEditorOpen()");
        }

        /// <summary>
        ///     获取当前选择的材质图片命令
        /// </summary>
        private RelayCommand _getSelMatImage;
        /// <summary>
        ///     获取当前选择的材质图片命令
        /// </summary>
        public RelayCommand GetSelMatImage { get => _getSelMatImage; private set => _getSelMatImage = value; }

        /// <summary>
        /// 获取当前选择的材质图片命令
        ///
        /// 通过max脚本把当前材质球的图片保存到资源保存目录，等待图片生成后作为材质图片
        /// </summary>
        /// <param name="obj"></param>
        private async void OnGetSelMatImage(object obj)
        {
            try
            {
                // An empty or null directory ends the command silently.
                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                // Goes from the stored main window handle to its process, then to the executable
                // path, so the plugin can be looked for in the plugins folder beside that
                // executable. For example, an executable at <dir>\app.exe makes the check look for
                // <dir>\plugins\MatImage.dlx.
                Win32Api.GetWindowThreadProcessId(GlobalInfo.MaxIntPtr, out int processId);
                ProcessModule mainModule = Process.GetProcessById(processId).MainModule;
                string maxFileName = mainModule?.FileName;
                if (string.IsNullOrEmpty(maxFileName))
                {
                    return;
                }

                // 检查max目录下是否存在获取材质图片所需的文件
                string maxDir = Path.GetDirectoryName(maxFileName) ?? "";
                if (!File.Exists(maxDir + "\\plugins\\MatImage.dlx"))
                {
                    MainMessageBox.ShowDialog("缺少获取材质图片所需的插件!", "系统提示");
                    return;
                }

                // If no material is selected, the command stops before the directory or ImageUrl
                // is changed.
                bool isSelect = await MaxUtil.IsSelectMaterial();
                if (!isSelect)
                {
                    return;
                }

                ImageUrl = null;
                FolderHelper.DeleteFolder(saveDir, false);

                // The file name is MaxUtil.tempFileName followed by testImage.jpg. The clipboard
                // command writes to the same name.
                string url = saveDir + $@"\{MaxUtil.tempFileName}testImage.jpg";
                MaxUtil.ExecuteScript("GetMatImage(@\"" + url + "\")");
                // The script writes the file asynchronously, so this polls for it for up to
                // GlobalInfo.WaitMaxShortTime. If the file never appears, ImageUrl is left null.
                bool isOk = await MaxUtil.WaitFileExist(url, GlobalInfo.WaitMaxShortTime);
                if (isOk)
                {
                    ImageUrl = url;
                    ImageSourceType = ImageSourceType.DirectGet;
                }
                else
                {
                    ImageUrl = null;
                }

                // Only this command reports a failed capture to the user. The render command
                // leaves ImageUrl null without a message.
                if (ImageUrl == null)
                {
                    MainMessageBox.ShowDialog("获取材质图片出错了!", "系统提示");
                }
            }
            catch (Exception exception)
            {
                // Exceptions are only logged. The user sees no message, and ImageUrl may already
                // have been cleared.
                GlobalInfo.Log("OnGetSelMatImage", exception);
            }
        }


        /// <summary>
        ///     获取当前选择的材质渲染后的图片命令
        /// </summary>
        private RelayCommand _getSelMatRenderImage;
        /// <summary>
        ///     获取当前选择的材质渲染后的图片命令
        /// </summary>
        public RelayCommand GetSelMatRenderImage { get => _getSelMatRenderImage; private set => _getSelMatRenderImage = value; }


        /// <summary>
        /// 获取当前选择的材质渲染后的图片命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnGetSelMatRenderImage(object obj)
        {
            try
            {
                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                bool isSelect = await MaxUtil.IsSelectMaterial();
                if (!isSelect)
                {
                    return;
                }

                ImageUrl = null;
                FolderHelper.DeleteFolder(saveDir, false);

                // 渲染需要较长时间，所以等待长时间
                string url = saveDir + $@"\{MaxUtil.tempFileName}renderImage.jpg";
                MaxUtil.ExecuteScript("GetMatRenderImage(@\"" + url + "\")");
                // Uses GlobalInfo.WaitMaxLongTime instead of the short wait, because rendering is
                // slow.
                bool isOk = await MaxUtil.WaitFileExist(url, GlobalInfo.WaitMaxLongTime);
                if (isOk)
                {
                    ImageUrl = url;
                    ImageSourceType = ImageSourceType.Render;
                }
                else
                {
                    ImageUrl = null;
                }

                // Runs whether or not the render file appeared, so the render output is closed
                // even after a timeout.
                MaxUtil.ExecuteScript("CloseMatRenderImage()");
            }
            catch (Exception exception)
            {
                GlobalInfo.Log("OnGetSelMatRenderImage", exception);
            }
        }

        /// <summary>
        ///     显示qq截图界面命令
        /// </summary>
        private RelayCommand _showQqScreenCapture;
        /// <summary>
        ///     显示qq截图界面命令
        /// </summary>
        public RelayCommand ShowQqScreenCapture { get => _showQqScreenCapture; private set => _showQqScreenCapture = value; }

        /// <summary>
        /// 显示qq截图界面命令
        /// 从剪贴板中获取截图，保存为材质图片
        /// </summary>
        /// <param name="obj"></param>
        public async void OnShowQqScreenCapture(object obj)
        {
            try
            {
                // The clipboard is checked first, so a missing image shows a message before the
                // save directory or ImageUrl is touched.
                BitmapSource image = Clipboard.GetImage();
                if (image == null)
                {
                    MainMessageBox.ShowDialog("请先用qq截屏保存图片到剪贴板!", "系统提示");
                    return;
                }

                string saveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(saveDir))
                {
                    return;
                }

                bool isSelect = await MaxUtil.IsSelectMaterial();
                if (!isSelect)
                {
                    return;
                }

                ImageUrl = null;
                FolderHelper.DeleteFolder(saveDir, false);

                string url = saveDir + $@"\{MaxUtil.tempFileName}testImage.jpg";
                // The pixel buffer is filled by hand: lock the bitmap for writing, convert the
                // clipboard image to Bgr32, then copy the rows straight into the locked memory.
                // Format32bppRgb and Bgr32 share a four-byte per pixel layout, so the copy needs
                // no per-pixel work.
                var bitmap = new Bitmap(image.PixelWidth, image.PixelHeight, PixelFormat.Format32bppRgb);
                var data = bitmap.LockBits(new Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                    ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                var converted = new FormatConvertedBitmap(image, System.Windows.Media.PixelFormats.Bgr32, null, 0);
                // Int32Rect.Empty copies the whole image. The buffer size is Height times Stride.
                // For example, a 200 by 100 image has a stride of 800 bytes, giving 80000 bytes.
                converted.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                bitmap.UnlockBits(data);
                bitmap.Save(url);
                ImageUrl = url;
                // The source is marked as QqPaste so the saved record can tell a pasted image from
                // a captured or rendered one.
                ImageSourceType = ImageSourceType.QqPaste;
            }
            catch (Exception exception)
            {
                GlobalInfo.Log("OnShowQqScreenCapture", exception);
            }
        }

        /// <summary>
        ///     保存材质命令
        /// </summary>
        private RelayCommand _saveMat;
        /// <summary>
        ///     保存材质命令
        /// </summary>
        public RelayCommand SaveMat { get => _saveMat; private set => _saveMat = value; }

        /// <summary>
        /// 是否正在保存材质
        /// </summary>
        private bool _isSaving;

        /// <summary>
        /// 保存材质命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSaveMat(object obj)
        {
            var window = obj as Window;
            if (window == null)
            {
                return;
            }

            // This is an async void handler, so a second click while the awaits below are pending
            // would start a second save. The flag makes such clicks return at once.
            if (_isSaving)
            {
                return;
            }

            try
            {
                // The flag is set inside the try so that the finally block clears it on every
                // path, including each early return below.
                _isSaving = true;

                IntPtr loginHandle = await LiuYunKuUtil.IsLogin();
                if (loginHandle == IntPtr.Zero)
                {
                    return;
                }

                // The checks run in this order: image, then name, then classification. Only the
                // first missing item is reported.
                if (ImageUrl.IsNullOrEmpty())
                {
                    MainMessageBox.ShowDialog("请选择一张图片!", "系统提示");
                    return;
                }

                if (MatName.IsNullOrEmpty())
                {
                    MainMessageBox.ShowDialog("材质名称不能为空!", "系统提示");
                    return;
                }

                if (SelClassify == null)
                {
                    MainMessageBox.ShowDialog("请选择材质分类!", "系统提示");
                    return;
                }

                // The value returned here is used both as the name MaxUtil.SaveMat writes under
                // and as the stored Name, so the record and the files agree.
                string matName = GlobalInfo.GetValidPath(MatName);

                // The selection is checked again because it may have changed since the image was
                // taken.
                bool isOk = await MaxUtil.IsSelectMaterial();
                if (!isOk)
                {
                    return;
                }

                string resSaveDir = await LiuYunKuUtil.GetResSaveDir();
                if (string.IsNullOrEmpty(resSaveDir))
                {
                    return;
                }

                // A false result ends the save without a message here and without writing the
                // database record.
                isOk = await MaxUtil.SaveMat(resSaveDir, matName);
                if (!isOk)
                {
                    return;
                }

                // Convert.ToInt32 throws if SelClassify.Id cannot be converted to an integer. That
                // exception reaches the catch below, which logs it and shows its message.
                SoldaLixResInfo resInfo = new SoldaLixResInfo
                {
                    Name = matName,
                    Remarks = KeyWords,
                    ResPath = resSaveDir,
                    ImageUrl = ImageUrl,
                    ClassifyId = Convert.ToInt32(SelClassify.Id),
                    ClassifyName = SelClassify.Name,
                    OpenType = GlobalInfo.OpenType,
                    ImageSourceType = ImageSourceType,
                    DataType = DataType.Material,
                    RendererId = SelRenderer,
                    MaxVersion = (int) GlobalInfo.MaxVersion,
                    CopyTextureMode = 0
                };

                isOk = await LiuYunKuUtil.SaveResInfoToDb(loginHandle, resInfo);
                if (isOk == false)
                {
                    MainMessageBox.ShowDialog("保存材质失败了!", "系统提示");
                    return;
                }

                MainMessageBox.ShowDialog("保存成功！", "系统提示");
                // The window closes only after the database save succeeds. Every failure path
                // leaves it open so the user can retry.
                window.Close();
            }
            catch (Exception exception)
            {
                GlobalInfo.Log("OnSaveMat", exception);
                // Unlike the image commands, save errors are shown to the user as well as logged.
                MainMessageBox.ShowDialog("保存材质出错了：" + exception.Message, "系统提示");
            }
            finally
            {
                // Clearing the flag here re-enables saving after success, failure or an exception.
                _isSaving = false;
            }
        }

        /// <summary>
        /// 得到最好的渲染器
        /// </summary>
        protected async void GetMaxSelectionRenderer()
        {
            // The indexer overwrites existing keys, so calling this method again keeps exactly
            // these two entries.
            RendererItems[0] = "VRay";
            RendererItems[1] = "Scanline";

            // Selects VRay (key 0) when MaxUtil.IsVrScenes reports a VRay scene, and Scanline (key
            // 1) otherwise.
            bool isVRayScenes = await MaxUtil.IsVrScenes();
            if (isVRayScenes)
            {
                SelRenderer = 0;
            }
            else
            {
                SelRenderer = 1;
            }
        }
    }
}
