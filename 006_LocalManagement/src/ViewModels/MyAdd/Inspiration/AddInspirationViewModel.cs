/*
 * Imports every picture found in a chosen folder as inspiration entries, one entry per picture,
 * and reports progress in a dialog. Show picks the folder and opens the dialog. Determine reads
 * the selected class and tags from the inspiration panel, then calls AddInspiration once per
 * picture on a background task, updating the counters and progress bar. AddInspiration hashes each
 * file, turns formats other than jpg and png into a temporary JPEG cover, asks the server which
 * files are missing, puts those into OSS with the returned credentials, reports the uploads to get
 * ids, and then creates the entry from those ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Aliyun.OSS;
using Aliyun.OSS.Util;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Implements;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.V2;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    /// <summary>
    /// Dialog screen tied to DataType.Inspiration; each property raises change notification through
    /// Set so the view can bind to it.
    /// </summary>
    public class AddInspirationViewModel : ScreenTaskEx
    {
        /// <summary>
        /// Used only in the failure summary log at the end of Determine.
        /// </summary>
        private readonly string _addPath;
        /// <summary>
        /// Held as passed in; Count is taken once in the constructor and is not updated if the list
        /// changes later.
        /// </summary>
        private readonly List<string> _pictures;
        private int _count;
        private string _tipMsg;
        private int _successCount;
        private bool _isStartToConvert;
        private bool _isFinishConvert;
        private int _progressBarValue;
        private bool _isShowTipMsg;

        public AddInspirationViewModel(string addPath, List<string> pictures, Dictionary<string, object?> setting) :
            base(DataType.Inspiration, setting)
        {
            DisplayName = "添加灵感";
            _addPath = addPath;
            _pictures = pictures;
            Count = _pictures.Count;
            IsCloseBtnContinueBackgroundDoing = true;
        }

        public int Count
        {
            get => _count;
            set => this.Set(ref _count, value);
        }

        public string TipMsg
        {
            get => _tipMsg;
            set => this.Set(ref _tipMsg, value);
        }

        public int SuccessCount
        {
            get => _successCount;
            set => this.Set(ref _successCount, value);
        }

        public bool IsStartToConvert
        {
            get => _isStartToConvert;
            set => this.Set(ref _isStartToConvert, value);
        }

        public bool IsFinishConvert
        {
            get => _isFinishConvert;
            set => this.Set(ref _isFinishConvert, value);
        }

        public int ProgressBarValue
        {
            get => _progressBarValue;
            set => this.Set(ref _progressBarValue, value);
        }

        public bool IsShowTipMsg
        {
            get => _isShowTipMsg;
            set => this.Set(ref _isShowTipMsg, value);
        }

        /// <summary>
        /// Determine runs the whole import. Class id 0 and an empty tag string mean "not chosen",
        /// and the request fields for them are then left unassigned.
        /// </summary>
        public override async void Determine()
        {
            IsShowTipMsg = true;
            TipMsg = "正在添加灵感，请稍候";
            IsStartToConvert = true;
            DataTypeContent? content = GlobalCache.GetDataTypeContentPanel(DataType.Inspiration);

            var classId = 0;
            // Every step in the chain is null-conditional, so a missing panel, view model or
            // selection leaves classId at 0.
            var selectNode = content?.InsClassifyContent?.InsClassifyViewModel?.GetSelectNode();
            if (selectNode != null)
            {
                classId = Convert.ToInt32(selectNode.Id);
            }

            var tagNames = "";
            var selectedTags = content?.InsImageListContent?.InsImageFilterViewModel?.TagViewModel?.GetSelectedItems();
            if (selectedTags != null)
            {
                // Selected tag names are joined by commas, e.g. tags "A" and "B" give "A,B".
                tagNames = string.Join(",", selectedTags.Select(t => t.Name));
            }

            // The async lambda's Task is itself the result, so the first await yields the inner
            // task and the second await at the end of this block waits for the loop to finish
            // before the completion text is set.
            var saveTask = await NasUtil.ExecuteTask<Task>(async () =>
            {
                SuccessCount = 0;
                var failCount = 0;
                UpdateExecutingMsg(string.Format("共{0}张照片，开始添加", _pictures.Count));
                for (var index = 0; index < _pictures.Count; index++)
                {
                    var picture = _pictures[index];
                    try
                    {
                        // The inner catch turns any exception into a failed count so one bad file
                        // does not stop the loop; the outer finally still runs on the break below,
                        // so a cancelled picture also advances the progress bar.
                        try
                        {
                            // Cancellation is checked only before each picture starts, so an
                            // upload already running is allowed to finish.
                            if (SuccessState == SuccessState.Cancel)
                            {
                                break;
                            }

                            var insInfo = new InspirationAddInfo();
                            // The entry name is the file name without its extension, e.g. a file
                            // sunset.png becomes "sunset".
                            insInfo.name = Path.GetFileNameWithoutExtension(picture);
                            if (!string.IsNullOrEmpty(tagNames))
                            {
                                insInfo.tags = tagNames;
                            }

                            if (classId > 0)
                            {
                                insInfo.class_id = classId;
                            }

                            // Each call gets a single picture, so each picture becomes its own
                            // inspiration entry with at most one image id.
                            var result = await AddInspiration(insInfo, picture);
                            if (result.Item1)
                            {
                                SuccessCount++;
                            }
                            else
                            {
                                failCount++;
                                GlobalInfo.Log.Debug("AddInspirationViewModel.Determine" + " " +
                                    $"添加灵感失败：{result.Item2}，文件：{picture}");
                            }
                        }
                        catch (Exception ex)
                        {
                            failCount++;
                            GlobalInfo.Log.Debug("AddInspirationViewModel.Determine异常，文件：" + picture, ex);
                        }
                    }
                    finally
                    {
                        // Percent done, rounded: with 3 pictures the bar shows 33, 67, then 100.
                        ProgressBarValue = (int) Math.Round((index + 1) * 100d / _pictures.Count);
                        UpdateExecutingMsg(string.Format("正在添加第{0}张，共{1}张", index + 1, _pictures.Count));
                    }
                }

                if (failCount > 0)
                {
                    GlobalInfo.Log.Debug("AddInspirationViewModel.Determine" + " " +
                        string.Format("失败{0}张，成功{1}张，路径{2}", failCount, SuccessCount, _addPath));
                }

                IsFinishConvert = true;
                // Set to 100 even when the loop stopped early through cancellation.
                ProgressBarValue = 100;
            });
            await saveTask;

            TipMsg = "添加完成";
            IsShowTipMsg = false;
            UpdateCompleteMsg("添加灵感完成");
            // Reloads the panel's image list so the new entries appear.
            content?.InsImageListContent?.RefreshImageList(false, null, null);
        }


        /// <summary>
        /// Returns (true, "") when the entry was created, otherwise (false, message). Any exception
        /// is logged and turned into a generic failure message rather than thrown.
        /// </summary>
        public static async Task<Tuple<bool, string>> AddInspiration(InspirationAddInfo insInfo,
            params string[] pictures)
        {
            try
            {
                // Formats sent as they are; anything else also gets a JPEG copy. The check is on
                // the lower-cased extension, so "PNG" counts as png.
                var extensions = new List<string> {"jpg", "jpeg", "png"};
                // Keyed by the MD5 of the original file; two pictures with identical content
                // collapse into one entry, the later one winning.
                var cloudFileDict = new Dictionary<string, List<ImgLocalInfo>>();

                foreach (var picture in pictures)
                {
                    // Each list holds the original first and, if a conversion was needed, the JPEG
                    // copy second; later code relies on First being the image and Last being the
                    // cover.
                    var localInfoList = new List<ImgLocalInfo>();
                    var localInfo = PictureToOssInfo(picture);
                    if (localInfo == null)
                    {
                        continue;
                    }

                    localInfoList.Add(localInfo);
                    if (!extensions.Contains(localInfo.Extension.ToLower()))
                    {
                        // For example a .bmp is decoded here and written to the temp folder under
                        // a new GUID name as a .jpg cover.
                        var img = ImageUtil.PathToBitmapSource(picture);
                        if (img == null)
                        {
                            // If decoding, saving or reading the JPEG fails, the picture is
                            // dropped entirely rather than sent without a cover.
                            continue;
                        }

                        var jpgPath = Path.Combine(Path.GetTempPath(),
                            string.Format("{0}.jpg", Guid.NewGuid()));
                        if (!ImageUtil.SaveBitmapSourceToFile(img, jpgPath, true))
                        {
                            continue;
                        }

                        var jpgInfo = PictureToOssInfo(jpgPath);
                        if (jpgInfo == null)
                        {
                            continue;
                        }

                        localInfoList.Add(jpgInfo);
                    }

                    cloudFileDict[localInfo.Hash] = localInfoList;
                }

                // Every picture was missing, unreadable or failed conversion.
                if (!cloudFileDict.Any())
                {
                    return Tuple.Create(false, "没有可以添加的照片");
                }

                var localInfoLists = cloudFileDict.Values.ToList();
                // The server answers with one record per image keyed by img_md5, saying whether
                // the image and cover must be uploaded, plus temporary OSS credentials.
                var res = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi()
                    .GetImgOssAsync(localInfoLists);
                if (!res.IsOk)
                {
                    return Tuple.Create(false, res.msg);
                }

                var idList = new List<Tuple<int, int>>();
                var ossInfo = res.data.oss_token_info;
                var isUploaded = false;
                foreach (var imgOssInfo in res.data.image_list)
                {
                    if (!cloudFileDict.ContainsKey(imgOssInfo.img_md5))
                    {
                        GlobalInfo.Log.Debug("AddInspirationViewModel.AddInspiration" + " " +
                            "本地找不到照片，hash" + imgOssInfo.img_md5);
                        continue;
                    }

                    var localInfoList = cloudFileDict[imgOssInfo.img_md5];
                    var localInfo = localInfoList.First();
                    // Paths are assigned before the upload checks, so UploadInfoAsync later sees
                    // OSS paths even for files the server already had.
                    localInfo.OssRelPath = imgOssInfo.img_url;
                    if (localInfoList.Count > 1)
                    {
                        localInfoList.Last().OssRelPath = imgOssInfo.cover_img_url;
                    }

                    // Both files already exist on the server; the ids in this record are used in
                    // the no-upload branch below.
                    if (!imgOssInfo.need_upload && !imgOssInfo.cover_need_upload)
                    {
                        continue;
                    }

                    if (imgOssInfo.need_upload)
                    {
                        // If the original fails to upload, its cover is not tried either.
                        if (!UploadOss(ossInfo, localInfo.ImgPath, localInfo.OssRelPath))
                        {
                            continue;
                        }

                        isUploaded = true;
                    }

                    if (localInfoList.Count > 1 && imgOssInfo.cover_need_upload)
                    {
                        var coverInfo = localInfoList.Last();
                        if (UploadOss(ossInfo, coverInfo.ImgPath, coverInfo.OssRelPath))
                        {
                            isUploaded = true;
                        }
                    }
                }

                // When anything was uploaded, ids come from UploadInfoAsync; otherwise only the
                // ids from the first server response are used.
                if (isUploaded)
                {
                    var uploadRes = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi()
                        .UploadInfoAsync(localInfoLists);
                    if (!uploadRes.IsOk)
                    {
                        GlobalInfo.Log.Debug("AddInspirationViewModel.AddInspiration" + " " +
                            "上传照片信息失败：" + uploadRes.msg);
                        return Tuple.Create(false, "上传文件到服务器出错，请见谅");
                    }

                    foreach (var imgOssInfo in res.data.image_list)
                    {
                        if (!cloudFileDict.ContainsKey(imgOssInfo.img_md5))
                        {
                            continue;
                        }

                        var localInfoList = cloudFileDict[imgOssInfo.img_md5];
                        var imgId = imgOssInfo.img_id;
                        var coverImgId = imgOssInfo.cover_img_id;
                        // The response maps "img" and "cover" to md5-to-id tables; a null table is
                        // treated as empty and the ids from the first response remain in effect.
                        var idDict = uploadRes.data;
                        if (idDict.ContainsKey("img"))
                        {
                            var imgIdDict = idDict["img"] ?? new Dictionary<string, int>();
                            if (imgIdDict.ContainsKey(imgOssInfo.img_md5))
                            {
                                imgId = imgIdDict[imgOssInfo.img_md5];
                            }
                        }

                        if (idDict.ContainsKey("cover"))
                        {
                            var coverIdDict = idDict["cover"] ?? new Dictionary<string, int>();
                            if (coverIdDict.ContainsKey(imgOssInfo.cover_md5))
                            {
                                coverImgId = coverIdDict[imgOssInfo.cover_md5];
                            }
                        }

                        // An image without an id is left out; a cover id is required only when a
                        // cover file exists.
                        if (imgId == 0)
                        {
                            GlobalInfo.Log.Debug("AddInspirationViewModel.AddInspiration" + " " +
                                "照片没有获取到Id，路径" + localInfoList.First().ImgPath);
                            continue;
                        }

                        if (localInfoList.Count > 1 && coverImgId == 0)
                        {
                            GlobalInfo.Log.Debug("AddInspirationViewModel.AddInspiration" + " " +
                                "封面没有获取到Id，路径" + localInfoList.Last().ImgPath);
                            continue;
                        }

                        idList.Add(Tuple.Create(imgId, coverImgId));
                    }
                }
                else
                {
                    foreach (var imgOssInfo in res.data.image_list)
                    {
                        // Without uploads, only images the server already holds with a non-zero id
                        // are used, and when a cover exists it must also be present with an id.
                        if (!cloudFileDict.ContainsKey(imgOssInfo.img_md5) || imgOssInfo.need_upload ||
                            imgOssInfo.img_id == 0)
                        {
                            continue;
                        }

                        var localInfoList = cloudFileDict[imgOssInfo.img_md5];
                        if (localInfoList.Count > 1 &&
                            (imgOssInfo.cover_need_upload || imgOssInfo.cover_img_id == 0))
                        {
                            continue;
                        }

                        idList.Add(Tuple.Create(imgOssInfo.img_id, imgOssInfo.cover_img_id));
                    }
                }

                // No image got a usable id, so no entry is created.
                if (!idList.Any())
                {
                    return Tuple.Create(false, "上传文件到OSS出错，请见谅");
                }

                // Both lists are built from the same pairs in the same order, e.g. pairs (12, 0)
                // and (15, 31) give img_ids "12,15" and cover_img_ids "0,31".
                insInfo.img_ids = string.Join(",", idList.Select(t => t.Item1));
                insInfo.cover_img_ids = string.Join(",", idList.Select(t => t.Item2));
                var addRes = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi()
                    .AddResAsync(insInfo);
                if (!addRes.IsOk)
                {
                    return Tuple.Create(false, addRes.msg);
                }

                return Tuple.Create(true, "");
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Debug("AddInspirationViewModel.AddInspiration出错", ex);
                return Tuple.Create(false, "上传文件到服务器出错，请见谅");
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, its MD5 comes back empty, or its width or
        /// height reads as 0; callers skip the picture in that case.
        /// </summary>
        private static ImgLocalInfo? PictureToOssInfo(string picture)
        {
            var fileInfo = new FileInfo(picture);
            if (!fileInfo.Exists)
            {
                return null;
            }

            var hash = EncryptHelp.GetMD5HashFromFile(picture);
            if (string.IsNullOrEmpty(hash))
            {
                return null;
            }

            var size = ImageUtil.GetImageSize(picture);
            var width = Convert.ToInt32(size.Width);
            var height = Convert.ToInt32(size.Height);
            if (width == 0)
            {
                return null;
            }

            if (height == 0)
            {
                return null;
            }

            var ossInfo = new ImgLocalInfo();
            ossInfo.ImgPath = picture;
            // Extension without the leading dot, with its case as on disk.
            ossInfo.Extension = fileInfo.Extension.TrimStart('.');
            ossInfo.Hash = hash;
            ossInfo.Width = width;
            ossInfo.Height = height;
            return ossInfo;
        }

        /// <summary>
        /// Creates a client per call from the server-issued temporary credentials. Sends the file's
        /// Content-MD5 in the metadata so OSS can check the received bytes. Returns false on a
        /// non-OK status; exceptions reach the caller's catch.
        /// </summary>
        private static bool UploadOss(OssTokenInfo ossInfo, string filePath, string ossKey)
        {
            var bucketName = ossInfo.BucketName;
            var client = new OssClient(ossInfo.Endpoint,
                ossInfo.AccessKeyId,
                ossInfo.AccessKeySecret,
                ossInfo.SecurityToken);

            string md5 = "";
            // The stream only feeds the hash and is closed before PutObject opens the file again
            // by path.
            using (var fs = new FileStream(filePath, FileMode.Open))
            {
                md5 = OssUtils.ComputeContentMd5(fs, fs.Length);
            }

            var meta = new ObjectMetadata();
            meta.ContentMd5 = md5;
            var tmpResult = client.PutObject(
                bucketName,
                ossKey,
                filePath,
                meta);
            if (tmpResult.HttpStatusCode != System.Net.HttpStatusCode.OK)
            {
                GlobalInfo.Log.Debug("AddInspirationViewModel.UploadOss" + " " +
                    "上传OSS失败，文件Path" + filePath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns silently when there is no main window, when this dialog is already open, or when
        /// the inspiration tab already has a background task.
        /// </summary>
        public static async void Show()
        {
            if (Application.Current.MainWindow == null)
            {
                return;
            }

            if (WindowUtil.GetWindowDataContext<AddInspirationViewModel>() != null)
            {
                return;
            }

            if (IsHaveBackgroundTaskInCurrentTab(DataType.Inspiration))
            {
                return;
            }

            // SelectFolder fills this by reference; it stays unused if the user cancels.
            string addPath = null!;
            if (!FileUtil.SelectFolder("请选择要添加的照片文件夹", ref addPath))
            {
                return;
            }

            var pictures = ImageUtil.GetPicturesByDir(addPath, false);
            // An empty folder is only logged; nothing is shown to the user.
            if (!pictures.Any())
            {
                GlobalInfo.Log.Debug("AddInspirationViewModel.Show" + " " + "所选文件夹中没有照片");
                return;
            }

            // The same settings are passed to the screen and to the window manager when showing
            // the dialog.
            var setting = new Dictionary<string, object?>
            {
                ["Height"] = 280,
                ["Width"] = 505,
                ["ResizeMode"] = ResizeMode.NoResize
            };
            var viewModel = new AddInspirationViewModel(addPath, pictures, setting);
            await IoC.Get<IWindowManager>().ShowDialogAsync(viewModel, null, setting);
        }

        /// <summary>
        /// Opens the customer service page in the system browser.
        /// </summary>
        public void ContactCustomerService()
        {
            GlobalCache.OpenBrowserUrl(ApiAddress.WebUrl + "/app/jump/kefu",
                OpenBrowserType.OpenWhitSystemBrowser);
        }
    }
}
