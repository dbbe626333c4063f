using Caliburn.Micro;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using PelneZa;
using MImageWaterfallView;
using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using static LocalManagement.ViewModels.V2.Public.MWpDataGridView.MyDataGridViewModel;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 打开卡片视图
        /// </summary>
        public async void OpenStyleView()
        {
            // 读取数据
            await Task.Run(() =>
            {
                GetImagePathList();
                OpenView();
            });

            // 关闭
            CloseView();
        }

        /// <summary>
        /// 打开 Classify 视图
        /// 包含资料库选择与新分类定义
        /// </summary>
        public async void OpenClassifyView()
        {
            // 读取并赋值分类相关数据
            await Task.Run(() => { RebuildClassifyTree(); });

            // 打开独立窗体：数据库管理
            ActionCallWndHost.Show(this, false);
        }

        /// <summary>
        /// 获取 “资料库” > “a” > “b” 格式的选中节点名称
        /// 并赋值选中的节点
        /// </summary>
        private void RebuildClassifyTree()
        {
            DataType dataType = (DataType)GetResType(GetPullResApiInfo());

            int thingClassifyId = GetPullResApiInfo().class_id;
            TreeNode selClassify = TreeNode.CreateDefaultNode(dataType, null);
            if (thingClassifyId == selClassify.Id)  // 当前物体类型为根
            {
                SelClassifyName = (string)selClassify.Tag;
            }
            else
            {
                List<LocalClassifyInfo> tree = GlobalCache.GetClassifyList(dataType, true);

                Dictionary<int, TreeNode> keyPairs = new Dictionary<int, TreeNode>();
                foreach (LocalClassifyInfo item in tree)
                {
                    // The cached list can hold other data types; only nodes of the current type
                    // are indexed.
                    if (item.type_id != (int)dataType) { continue; }

                    TreeNode model = new TreeNode(dataType, item.name, item.class_id);
                    model.ParentId = GetClassParentId(item);
                    // The indexer overwrites, so a duplicate class_id keeps the last item.
                    keyPairs[item.class_id] = model;
                }

                if (keyPairs.ContainsKey(thingClassifyId))
                {
                    SelClassify = keyPairs[thingClassifyId];

                    // 获取树向节点
                    TreeNode searchClassify = SelClassify;
                    string pathName = "";
                    // Walks from the selected node up through its parents, prepending each name.
                    // With b under a, and a's parent id 0 and absent from keyPairs, this gives "a
                    // > b". The walk ends at the first parent id that is not in keyPairs.
                    while (true)
                    {
                        if (searchClassify == null) { break; }

                        // 获取路径名称
                        pathName = $@"{(string)searchClassify.Tag}{(string.IsNullOrEmpty(pathName) ? "" : @" > ")}{pathName}";

                        // 处理向上节点
                        int parentId = searchClassify.ParentId.GetValueOrDefault(0);
                        searchClassify = keyPairs.ContainsKey(parentId) ? keyPairs[parentId] : null;
                    }

                    SelClassifyName = pathName;
                }
            }

            // Runs only when SelClassify is still null. That covers the root case, which never
            // sets it, and a class id not found among nodes of this data type. Both fall back to
            // the default root node and its name.
            if (SelClassify == null)
            {
                SelClassify = selClassify;
                SelClassifyName = (string)selClassify.Tag;
            }
        }

        /// <summary>
        /// 重命名物体名称
        /// </summary>
        /// <param name="newResName"></param>
        public async void EditResName(string newResName)
        {
            await Task.Run(() => { EditResNameAsync(newResName); });
        }

        /// <summary>
        /// 鼠标进入图片
        /// </summary>
        public void MouseEnterImage()
        {
            // 设置按钮显隐
            if (ImageItems.Count == 1)
            {
                IsShowPreviousPictureBtn = false;
                IsShowNextPictureBtn = false;
                return;
            }

            // IndexOf returns -1 for an item not in the list. With zero images, both buttons end
            // up hidden. Previous shows only when index > 0, and next only before the last item.
            int index = ImageItems.IndexOf(SelImageItem);
            IsShowPreviousPictureBtn = index > 0;
            IsShowNextPictureBtn = index < ImageItems.Count - 1;
        }

        /// <summary>
        /// 鼠标从图片移出
        /// </summary>
        public void MouseLeaveImage()
        {
            IsShowPreviousPictureBtn = false;
            IsShowNextPictureBtn = false;
        }

        /// <summary>
        /// 查询拖动模型
        /// </summary>
        public void QueryContinueDrag()
        {
            if (ResInfo != null) { ObjImgViewVM.DragModel(ResInfo); }
        }

        /// <summary>
        /// 以图搜图
        /// </summary>
        public void SearchPicture()
        {
            if (ResInfo == null) { return; }

            SearchPicture2(false, GetDataType(ResInfo), GetImageRelativePath(SelImageItem));
        }

        /// <summary>
        /// 从云端下载
        /// </summary>
        public void DownloadFromCloud()
        {
            // The behavior is recorded even when there is no ResInfo to download.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo9);
            if (ResInfo != null)
            {
                DownloadLocalResViewModel.Show(new ThingInfo[] { ResInfo });
            }
        }

        /// <summary>
        /// 上传到云端
        /// </summary>
        public void UploadToCloud()
        {
            // The behavior is recorded even when there is no ResInfo to upload.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo8);
            if (ResInfo != null)
            {
                UploadLocalResViewModel.Show(new ThingInfo[] { ResInfo });
            }
        }

        /// <summary>
        /// 删除物体分类
        /// </summary>
        /// <param name="tag">分类对象</param>
        public async void DeleteResTag(TagNode tag)
        {
            // Tags of cloud data are not edited here.
            if (CloudDataVM.GetCurIsCloudData() == true)
            {
                return;
            }

            List<int> ints = new()
            {
                tag.Id
            };

            List<TagNode> newTags = new();
            newTags.AddRange(ResTags);
            // Iterates a copy because removing from ResTags while enumerating it would throw. Only
            // the first tag with a matching Id is removed.
            foreach (TagNode tagNode in newTags)
            {
                if (tagNode.Id == tag.Id)
                {
                    ResTags.Remove(tagNode);
                    break;
                }
            }

            List<List<CommonModel>> param = new()
            {
                new List<CommonModel>() { ResInfo },
                new List<CommonModel>(ResTags)
            };

            if (GlobalCache.TryGet(GlobalCacheType.AppControl, param: [ResInfo.Id.GetValueOrDefault(0), 1, ResTags], out AppControlInfo control))
            {
                control.TagIds.Clear();
                foreach (CommonModel item in ObjThingDrag.ResTags)
                {
                    control.TagIds.Add(item.Row["id"]);
                    control.FullTagNames.Add(TagHelper.GetTagModelFullName(item as TagNode, ", ", true) as string);
                }
                param = new() { new() { ResInfo }, new() { control } };
            }

            ObjThingDrag.SetThingInfo([ResInfo], TagHelper.NodeTree);
        }

        /// <summary>
        /// 显示文件列表右键菜单
        /// </summary>
        public void ShowFileListRightMenu()
        {
            // The menu opens, and is recorded, only when a file is selected.
            if (SelFileItem != null)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo12);
                IsShowFileListRightMenu = true;
            }
        }

        /// <summary>
        /// 隐藏文件列表右键菜单
        /// </summary>
        /// <param name="isRecord">是否记录交互</param>
        public void HideFileListRightMenu(bool isRecord = true)
        {
            if (isRecord) GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo13);
            IsShowFileListRightMenu = false;
        }

        /// <summary>
        /// 使用 maxwell 打开物体
        /// </summary>
        public async void OpenMaxWithModel(CommonModel info)
        {
            // 获取物体相对路径
            string wzPath = "";
            if (info is ThingInfo thing)
            {
                wzPath = thing.path + @"\" + thing.name;
            }
            else if (info is MyFileInfo)
            {
                MyThingFileInfo fInfo = ((MyFileInfo)info).Model;
                wzPath = string.Format(CacheData.MY_PATH_FORMAT, fInfo.path, fInfo.name);
            }

            if (CloudDataVM.GetCurIsCloudData() == true)
            {
                // 获取“物体+路径”
                string uriResPath = CacheData.MY_PATH + "/" + wzPath;

                // 获取文件储存路径
                string resultFilePath = CloudDataVM.GetCurLibraryPath();
                // Each Combine is normalized to forward slashes, so resultFilePath uses '/'
                // throughout.
                resultFilePath = Path.Combine(resultFilePath, CacheData.R_PATH).Replace("\\", "/");
                resultFilePath = Path.Combine(resultFilePath, wzPath).Replace("\\", "/");

                // Downloads only when the file is not already in the local library.
                if (File.Exists(resultFilePath) == false)
                {
                    DownloadViewModel downloadViewModel = new();
                    string yNameStr = string.Format(CacheData.MY_NAME_FORMAT, info.Row["name"], info.Row["ext"]);
                    downloadViewModel.DownloadNames.Add(yNameStr);
                    downloadViewModel.DownloadPath.Add(uriResPath);
                    await Task.Run(() =>
                    {
                        downloadViewModel.StartDownload();
                        // 获取文件储存路径
                        string filePath = CloudDataVM.GetCurLibraryPath();
                        // In the cloud case wzPath becomes a full path under the library's R_PATH
                        // folder. In the local case it stays the relative path built above.
                        wzPath = Path.Combine(filePath, CacheData.R_PATH, wzPath);
                        // Gives the download a head start, then polls every 500 ms until the file
                        // exists. This blocks the pool thread until then.
                        Thread.Sleep(1000);
                        while (!File.Exists(resultFilePath))
                        {
                            Thread.Sleep(500);
                        }
                    });
                }
            }

            await Task.Run(() =>
            {
                try
                {
                    MaxScriptHelper.OpenResByMax(wzPath);
                }
                catch
                {
                    // Any failure while opening in the editor shows a blocking message instead of
                    // propagating.
                    new BlockMessage().ShowDialog();
                }
            });
        }

        /// <summary>
        /// 执行文件
        /// </summary>
        public void ExecuteFile() { OpenFileAsync(true); }

        /// <summary>
        /// 执行文件
        /// </summary>
        /// <param name="isRecord">是否记录交互</param>
        private async void OpenFileAsync(bool isRecord)
        {
            await Task.Run(() =>
            {
                IEnumerable<string> fileLines;
                // Aliyun library: file content is looked up by md5 in T3dList and always parsed as
                // t3d. It returns silently when there is no entry, no content, or zero lines.
                if (CloudDataVM.GetCurIsAliyunLibrary() == true)
                {
                    string fileMd5 = (string)SelFileItem.Model.Row["md5"];
                    YCodeInfo yCode = GlobalCache.T3dList.Find(i => i.value == fileMd5);
                    if (yCode == null) { return; }
                    fileLines = MyHttp.GetCloudFileContentLines("http://203.0.113.109:8079/image/" + yCode.content);
                    if (fileLines == null) { return; }
                    if (fileLines.Count() == 0) { return; }

                    MaxScriptHelper.T3d.Analysis(fileLines);
                    return;
                }

                string path = System.IO.Path.Combine(CacheData.AppDirectory, SelFileItem.Model.path, SelFileItem.Model.name);
                string fileText = File.ReadAllText(path);
                // Empty files are not parsed.
                if (string.IsNullOrEmpty(fileText))
                {
                    return;
                }
                // Splits on '\n' only, so CRLF lines keep their trailing '\r' and blank CRLF lines
                // survive as "\r". For example, "a\r\n\r\nb" gives "a\r", "\r", "b". Only truly
                // empty entries are dropped.
                fileLines = fileText.Split(new char[] { '\n' },
                    StringSplitOptions.RemoveEmptyEntries);    // 拆成行

                // 解析指令
                if (Path.GetExtension(path).ToLower() == CacheData.MCR)     // mcr
                {
                    // MacroScript files go to the script handler; other mcr file types are
                    // imported as pieces.
                    switch (SelFileItem.Model.filetype_id)
                    {
                        case MAXFileType.MacroScript:   // 宏脚本，直接交给宏脚本管理器处理
                            var resultText = MaxScriptHelper.Handler.LoadScriptFile(path);
                            // A null load result skips macro registration.
                            if (resultText != null) MaxScriptHelper.GetMacroScript(resultText, path);
                            break;
                        default:
                            MaxScriptHelper.ImportOpacityPieces(fileLines, SelFileItem.Model.path);
                            break;
                    }
                }
                else if (Path.GetExtension(path).ToLower() == CacheData.T3D)    // t3d
                {
                    MaxScriptHelper.T3d.Analysis(fileLines);
                    // Recorded only for local t3d files, and only when the caller asks.
                    // Double-click passes false and records its own behavior.
                    if (isRecord) GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo16);
                }
            });
        }

        /// <summary>
        /// 打开资源路径
        /// </summary>
        public async void OpenResPath()
        {
            // Passes null when no file is selected.
            await Task.Run(() => OpenResPathAsync(SelFileItem?.Model));
        }

        /// <summary>
        /// 双击文件列表中的文件
        /// </summary>
        /// <param name="e"></param>
        public void MouseLeftButtonDownFile(MouseButtonEventArgs e)
        {
            // Single clicks are ignored; only a second or later click in a sequence opens the
            // file.
            if (e.ClickCount <= 1) { return; }

            OpenFileAsync(false);
            // OpenFileAsync is async void, so this is recorded as soon as the work starts, not
            // after it finishes.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo14);
        }

        /// <summary>
        /// 查看上一张
        /// </summary>
        public void ShowPreviousPicture()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture2);
            int index = ImageItems.IndexOf(SelImageItem);
            // Precondition: the selected image is not the first. The previous button is shown only
            // when index > 0, which keeps index - 1 in range.
            SetSelImageItem(ImageItems[index - 1], false);
        }

        /// <summary>
        /// 查看下一张
        /// </summary>
        public void ShowNextPicture()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture3);
            int index = ImageItems.IndexOf(SelImageItem);
            // Precondition: the selected image is not the last, matching the next button's
            // visibility rule.
            SetSelImageItem(ImageItems[index + 1], false);
        }

        /// <summary>
        /// 加载文件图标
        /// 无法作为图片读取时使用系统图标
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        private BitmapSource LoadFileIcon(string path)
        {
            BitmapSource icon;
            try
            {
                icon = new BitmapImage(new Uri(path));
            }
            catch (Exception)
            {
                // Files that cannot be decoded as images fall back to the 16 px system icon for
                // the path.
                icon = IconHelp.GetSystemIconByPath(16, path);
            }
            return icon;
        }
    }
}
