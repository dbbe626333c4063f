using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using PelneZa;
using PelneZa.Utils;
using PelneZa.ViewModels.Detail;
using LocalManagement.Enums;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.Views;
using Newtonsoft.Json;
using LocalManagement.Models;
using DataType = PelneZa.DataType;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class DetailViewModel : ScreenEx
    {
        #region function

        /// <summary>
        /// 给SelClassify赋值
        /// </summary>
        private void LoadClassifyTree()
        {
            // A null ResInfo means a new resource is being added, so the default node of the
            // resource type is shown instead of a path.
            if (ResInfo == null) // 新增
            {
                SelClassify = TreeNode.CreateDefaultNode(DataType.res, null);
                SelClassifyName = SelClassify.Name;
                return;
            }

            // Every classification of the resource data type is turned into a node keyed by
            // class_id, so a duplicate class_id keeps only the last one read.
            List<LocalClassifyInfo> classifyList = GlobalCache.GetClassifyList(DataType.res, true);
            Dictionary<int, TreeNode> dic = new Dictionary<int, TreeNode>();
            foreach (LocalClassifyInfo classifyInfo in classifyList)
            {
                TreeNode node = new TreeNode((DataType)classifyInfo.type_id, classifyInfo.class_name,
                    classifyInfo.class_id)
                {
                    ParentId = classifyInfo.class_pid
                };
                dic[classifyInfo.class_id] = node;
            }

            // A missing class id is mapped to -1, which matches no key, so the name and
            // selected node are left as they were.
            TreeNode valNode = dic.ContainsKey(ResInfo.ResApiInfo?.class_id ?? -1) ? dic[ResInfo.ResApiInfo?.class_id ?? -1] : null;
            if (valNode == null)
            {
                return;
            }

            // 构建路径
            string path = "";
            TreeNode selNode = valNode;
            // The path is built leaf first, walking up through ParentId and putting each parent
            // name in front, joined by a backslash. With nodes A (root), B under A and C under B,
            // C gives "A\B\C". The walk stops at the first parent id that is not in the
            // dictionary, including a null ParentId.
            while (true)
            {
                path = (selNode.Name + (path == "" ? "" : @"\") + path);
                if (!dic.ContainsKey(selNode.ParentId ?? -1))
                {
                    break;
                }

                selNode = dic[selNode.ParentId ?? -1];
            }

            SelClassifyName = path;
            // This is the same node as valNode; the displayed name is the full path while the
            // selected node is only the leaf.
            SelClassify = dic[ResInfo.ResApiInfo?.class_id ?? -1];
        }

        /// <summary>
        /// 编辑资源备注
        /// </summary>
        /// <param name="newRemark"></param>
        public async void EditResRemark(string newRemark)
        {
            // The lock covers only the null check; ResInfo is read again after each await without
            // it.
            lock (this)
            {
                if (ResInfo == null)
                {
                    return;
                }
            }

            EditResApiInfo editResApiInfo = new EditResApiInfo();
            editResApiInfo.id = ResInfo.Id;
            editResApiInfo.memo = newRemark;
            EditResApiResult editResApiResult = await EditResApi(editResApiInfo);
            if (editResApiResult == null || editResApiResult.code != 0)
            {
                MessageBox.Show("编辑失败！");
                return;
            }

            // The local cache is refreshed from the server even when that fails, and the remark is
            // then fetched again separately so the screen shows the value the server stored.
            ThingInfo info = RefreshCacheResByServer(ResInfo.Id);
            if (info == null)
            {
                MessageBox.Show("编辑成功，但刷新本地资源缓存失败");
            }

            GetResUiApiInfo getResUiDetail = new GetResUiApiInfo();
            getResUiDetail.id = ResInfo.Id;
            var getResUiDetailResPonse = await API.SendAsync(getResUiDetail);
            if (getResUiDetailResPonse == null)
            {
                return;
            }

            GetResUiApiResult resUiResult =
                JsonConvert.DeserializeObject<GetResUiApiResult>(getResUiDetailResPonse.ResultJson);
            if (resUiResult == null)
            {
                return;
            }

            // A null memo from the server is shown as an empty remark.
            ResInfo.Remark = resUiResult.item.memo ?? "";
        }

        /// <summary>
        /// 表示鼠标进入图片
        /// </summary>
        public void MouseEnterImage()
        {
            // With a single image there is nothing to page to, so both buttons stay hidden.
            if (ImageItems.Count == 1)
            {
                IsShowPreviousPictureBtn = false;
                IsShowNextPictureBtn = false;
                return;
            }

            int selIndex = ImageItems.IndexOf(SelImageItem);
            // The previous button shows only after the first image and the next button only before
            // the last. A selection that is not in the list gives index -1, which hides previous
            // and shows next.
            IsShowPreviousPictureBtn = selIndex > 0;
            IsShowNextPictureBtn = selIndex < (ImageItems.Count - 1);
        }

        /// <summary>
        /// 鼠标离开图片
        /// </summary>
        public void MouseLeaveImage()
        {
            IsShowPreviousPictureBtn = false;
            IsShowNextPictureBtn = false;
        }

        /// <summary>
        /// 鼠标在图片上按下时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseDownImage(object sender, MouseButtonEventArgs e)
        {
            // Any click count above one is a double click: it toggles the owning window between
            // maximized and normal and makes it resizable. Single clicks open the full screen
            // carousel.
            if (e.ClickCount > 1)
            {
                var windowVm = WindowUtil.GetWindowDataContext<PelneZa.ViewModels.Detail.ResDetailMainViewModel>(); // 所属窗口DataContext

                if (windowVm != null)
                {
                    Window window = windowVm.Item1;
                    // 双击图片最大化窗口
                    window.WindowState =
                        window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                    // 设置能否改变窗口大小
                    window.ResizeMode = ResizeMode.CanResize;
                }

                #region 统计日志
                // The double click is logged even when the owning window is not found.
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewDoubleClick);
                #endregion

                return;
            }

            if (ResInfo == null)
            {
                return;
            }

            ShowFullScreenPictureCarouselByMouseDoubleClick(sender, ResInfo);
        }

        /// <summary>
        /// 拖拽查询时
        /// </summary>
        public void QueryContinueDrag()
        {
            if (ResInfo == null)
            {
                return;
            }

            ResDragDropUtil.QueryContinueDrag(ResInfo);
        }

        /// <summary>
        /// 对图片资源搜索图片
        /// </summary>
        public void SearchPicture()
        {
            #region 统计日志
            // The button use is logged before the null check, so clicks made with no resource
            // loaded still count.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewSearchPicBtn);
            #endregion

            if (ResInfo == null)
            {
                return;
            }

            // The search uses the relative path of the picture currently shown in the carousel.
            GlobalCache.SearchPicture(false, ResInfo.DataType, SelImageItem.ImageRelativePath);
        }

        /// <summary>
        /// 从通用搜索图片
        /// </summary>
        public void DownloadFromCloud()
        {
            #region 统计日志
            // Logged before the null check, like the other toolbar actions.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewDownResFromCloudBtn);
            #endregion

            if (ResInfo == null)
            {
                return;
            }

            DownloadLocalResViewModel.Show(new ThingInfo[] {ResInfo});
        }

        /// <summary>
        /// 上传资源
        /// </summary>
        public void UploadToCloud()
        {
            #region 统计日志
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewUploadToCloudBtn);
            #endregion

            if (ResInfo == null)
            {
                return;
            }

            UploadLocalResViewModel.Show(new ThingInfo[] {ResInfo});
        }

        /// <summary>
        /// 删除资源标签
        /// </summary>
        /// <param name="tag"></param>
        public async void DeleteResTag(TagNode tag)
        {

            lock (this)
            {
                if (ResInfo == null)
                {
                    return;
                }
            }

            ResIdTagIdApiInfo deleteTagApInfo = new ResIdTagIdApiInfo();
            deleteTagApInfo.resId = ResInfo.Id;
            deleteTagApInfo.tagId = tag.Id;
            ResIdTagIdApiResult deleteTagApiResult = await DeleteResTagApi(deleteTagApInfo);
            if (deleteTagApiResult == null || deleteTagApiResult.code != 0)
            {
                MessageBox.Show("删除失败！");
                return;
            }

            // The tags are taken from the refreshed cache entry; when the refresh returns null the
            // removed tag stays on screen even though the server delete worked.
            ThingInfo resInfo = RefreshCacheResByServer(ResInfo.Id);
            if (resInfo == null)
            {
                return;
            }

            ResInfo.Tags = resInfo.Tags;
        }

        /// <summary>
        /// 点击文件列表框时，显示右键菜单
        /// </summary>
        public void ShowFileListRightMenu()
        {
            if (SelFileItem == null)
            {
                return;
            }

            IsShowFileListRightMenu = true;
        }
        

        /// <summary>
        /// 打开资源文件夹
        /// </summary>
        /// <param name="info"></param>
        public async void OpenMaxWithModel(CommonModel info)
        {
            // The file definitions of the data type and the download path list are read by the
            // same index, so filePathList is expected to have at least as many entries as
            // fileInfoApiList.
            List<FileInfoApiInfo> fileInfoApiList =
                COMMON_CONFIG.GetDataTypeById(info.type)?.GetInnerInfo()?.FileList ?? new List<FileInfoApiInfo>();
            List<string> filePathList = (await CreateDownLoadPathList(info.type, info.concept, info.ContentId, new[] {info})).Item3;
            FileDetailInfo fileDetailInfo = null;
            for (int i = 0; i < fileInfoApiList.Count; i++)
            {
                FileInfoApiInfo fileInfoApiInfo = fileInfoApiList[i];
                // Each file sits at its download directory plus the resource name plus the
                // extension from its definition.
                string path = filePathList[i] + info.Name + fileInfoApiInfo.exten;
                
                // 图片特殊处理
                if (info.type == (int) DataType.res && fileInfoApiInfo.name == "content")
                {
                    string dir = filePathList[i] + info.Name;
                    if (Directory.Exists(dir) == false)
                    {
                        continue;
                    }

                    string[] filePath = Directory.GetFiles(dir);
                    if (filePath.Length > 0)
                    {
                        // The first existing file ends the search; definitions later in the list
                        // are never looked at.
                        fileDetailInfo = await GetFileDetail(false, filePath[0]);
                        break;
                    }

                    continue;
                }
                
                if (!File.Exists(path))
                {
                    continue;
                }

                fileDetailInfo = await GetFileDetail(false, path);
                break;
            }

            if (fileDetailInfo == null || fileDetailInfo.IsEmpty)
            {
                return;
            }

            string fileOpenPath = fileDetailInfo.Path;
            // Explorer opens the containing folder with the file selected; the path is quoted so
            // spaces do not split the argument.
            Process.Start("explorer", "/select,\"" + fileOpenPath + "\"");
        }
        
        /// <summary>
        /// 执行文件
        /// </summary>
        public async void ExecuteFile()
        {
            if (SelFileItem == null || SelFileItem.IsEmpty)
            {
                return;
            }

            // Passing the quoted file path to explorer opens it with its associated program.
            Process.Start("explorer", "\"" + SelFileItem.Path + "\"");
        }
        
        /// <summary>
        /// 打开资源地址
        /// </summary>
        public async void OpenResPath()
        {
            if (ResInfo == null)
            {
                return;
            }

            // A null SavePath becomes an empty quoted argument.
            Process.Start("explorer", "\"" + (ResInfo.SavePath ?? "") + "\"");
        }

        /// <summary>
        /// 鼠标左键按下文件时
        /// </summary>
        /// <param name="e"></param>
        public void MouseLeftButtonDownFile(MouseButtonEventArgs e)
        {
            // Only a double click opens the file.
            if (e.ClickCount <= 1)
            {
                return;
            }

            ExecuteFile();
        }

        /// <summary>
        /// 查看上一张图片
        /// </summary>
        public void ShowPreviousPicture()
        {
            int selIndex = ImageItems.IndexOf(SelImageItem);
            // This method and the next do not check the bounds; the buttons that call them are
            // shown only when a neighbour exists, as MouseEnterImage sets.
            SelImageItem = ImageItems[selIndex - 1];
        }

        /// <summary>
        /// 查看下一张图片
        /// </summary>
        public void ShowNextPicture()
        {
            int selIndex = ImageItems.IndexOf(SelImageItem);
            SelImageItem = ImageItems[selIndex + 1];
        }

        /// <summary>
        /// 从fileId获取图片
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private BitmapSource GetImageFromFileId(string path)
        {
            BitmapSource bitmapSource;
            try
            {
                // The path may be relative or absolute. Any load failure falls back to the first
                // default large cover image, so the result is never null.
                bitmapSource = BitmapFrame.Create(new Uri(path, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
                bitmapSource = PelneZa.Config.DefaultLargeCoverImgArray[0];
            }

            return bitmapSource;
        }
        
        /// <summary>
        /// 获取全景详情
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public static async Task<PanoramaDetailApiInfo> GetPanoramaDetail(ThingInfo resInfo)
        {
            PanoramaDetailApiInfo detailApiInfo = new PanoramaDetailApiInfo();
            detailApiInfo.res_id = resInfo.Id;
            var detailApi = await API.SendAsync(detailApiInfo);
            // Returns null when the request returns nothing or the body does not deserialize.
            if (detailApi == null)
            {
                return null;
            }

            PanoramaDetailApiResult detailApiResult =
                JsonConvert.DeserializeObject<PanoramaDetailApiResult>(detailApi.ResultJson);
            if (detailApiResult == null)
            {
                return null;
            }

            return detailApiResult.item;
        }

        #endregion
    }
}
