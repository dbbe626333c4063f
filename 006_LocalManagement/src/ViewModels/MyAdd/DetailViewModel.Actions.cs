/*
 * Handlers for a resource detail screen: resolving the resource's classification path, pushing
 * remark edits to the cloud, showing the image prev/next buttons and stepping through images, and
 * launching search, upload, download, drag, tag and file actions. They share ResInfo, ResApiInfo,
 * ImageItems, SelImageItem and SelFileItem with the rest of the partial class. Most handlers
 * return early when ResInfo is null. The image arrows rely on MouseEnterImage setting button
 * visibility before ShowPreviousPicture or ShowNextPicture runs.
 */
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
            // With no resource, no cache lookup is done: a default root node for the res data type
            // becomes the selection, and its name is the displayed path.
            if (ResInfo == null) // 新增
            {
                SelClassify = TreeNode.CreateDefaultNode(DataType.res, null);
                SelClassifyName = SelClassify.Name;
                return;
            }

            // Builds a lookup from class id to node so the parent chain can be walked without
            // searching the list each time.
            List<LocalClassifyInfo> classifyList = GlobalCache.GetClassifyList(DataType.res, true);
            Dictionary<int, TreeNode> dic = new Dictionary<int, TreeNode>();
            foreach (LocalClassifyInfo classifyInfo in classifyList)
            {
                TreeNode node = new TreeNode((DataType)classifyInfo.type_id, classifyInfo.class_name,
                    classifyInfo.class_id)
                {
                    ParentId = classifyInfo.class_pid
                };
                // The indexer assignment means a duplicate class id keeps the last entry instead
                // of throwing.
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
            // Walks up the parents, putting each name in front of the path built so far. For
            // "Chairs" whose parent is "Furniture", and whose grandparent id is not in the lookup,
            // the result is "Furniture\Chairs".
            while (true)
            {
                // On the first pass the path is empty, so no separator is added before the leaf
                // name.
                path = (selNode.Name + (path == "" ? "" : @"\") + path);
                // A null ParentId becomes -1, which matches no key, so a root node ends the walk.
                if (!dic.ContainsKey(selNode.ParentId ?? -1))
                {
                    break;
                }

                selNode = dic[selNode.ParentId ?? -1];
            }

            SelClassifyName = path;
            SelClassify = dic[ResInfo.ResApiInfo?.class_id ?? -1];
        }

        /// <summary>
        /// 编辑资源备注
        /// </summary>
        /// <param name="newRemark"></param>
        public async void EditResRemark(string newRemark)
        {
            if (ResInfo == null)
            {
                return;
            }

            // Only the local resource id and the new remark are sent. The local fields are updated
            // only after the push reports success, so a failed edit leaves the shown remark
            // unchanged.
            SyncParamInfo syncParam = new SyncParamInfo();
            syncParam.LocalResId = ResApiInfo.local_res_id;
            syncParam.Remark = newRemark;
            if (!await SyncResUtil.PushResBaseInfoToCloud(syncParam))
            {
                MessageBox.Show("编辑失败！");
                return;
            }

            ResApiInfo.remark = newRemark;
            ResRemark = newRemark;
        }

        /// <summary>
        /// 表示鼠标进入图片
        /// </summary>
        public void MouseEnterImage()
        {
            // With three images and the middle one selected, the index is 1, so both buttons show.
            // With the first selected, only the next button shows.
            if (ImageItems.Count == 1)
            {
                IsShowPreviousPictureBtn = false;
                IsShowNextPictureBtn = false;
                return;
            }

            int selIndex = ImageItems.IndexOf(SelImageItem);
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
            // A double press toggles the owning window between maximized and normal and returns,
            // so the carousel opens only on a single press.
            if (e.ClickCount > 1)
            {
                var windowVm = WindowUtil.GetWindowDataContext<Caliburn.Micro.IConductor>(); // 所属窗口DataContext

                // Item1 of the returned tuple is the window. If no window is found, only the
                // behavior is recorded.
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
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewDoubleClick);
                #endregion

                return;
            }

            if (ResInfo == null)
            {
                return;
            }

            // The carousel is opened for the current resource.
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

            // The drag decision is delegated with the current resource.
            ResDragDropUtil.QueryContinueDrag(ResInfo);
        }

        /// <summary>
        /// 对图片资源搜索图片
        /// </summary>
        public void SearchPicture()
        {
            #region 统计日志
            // The behavior is recorded before the null checks, so it is counted even when the
            // action does nothing.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewSearchPicBtn);
            #endregion

            if (ResInfo == null || SelImageItem == null)
            {
                return;
            }

            // The selected image's relative path is what gets searched.
            GlobalCache.SearchPicture(false, ResInfo.DataType, SelImageItem.ImageRelativePath);
        }

        /// <summary>
        /// 从通用搜索图片
        /// </summary>
        public void DownloadFromCloud()
        {
            #region 统计日志
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailViewDownResFromCloudBtn);
            #endregion

            if (ResInfo == null)
            {
                return;
            }

            // The download dialog takes a batch, so the single resource is wrapped in a
            // one-element array. UploadToCloud does the same.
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
            // The method has no await, so it runs DelTag synchronously.
            DelTag(tag);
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

            // The menu opens only when a file is selected.
            IsShowFileListRightMenu = true;
        }
        

        /// <summary>
        /// 打开资源文件夹
        /// </summary>
        /// <param name="info"></param>
        public async void OpenMaxWithModel(CommonModel info)
        {
            // The given model's file list is loaded.
            LoadEtxItemFileList(info);
        }
        
        /// <summary>
        /// 执行文件
        /// </summary>
        public async void ExecuteFile()
        {
            if (SelFileItem == null || string.IsNullOrEmpty(SelFileItem.Path))
            {
                return;
            }

            // Quoting the path keeps it a single explorer argument when it contains spaces.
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

            // A null ResPath becomes an empty quoted argument.
            Process.Start("explorer", "\"" + (ResInfo.ResPath ?? "") + "\"");
        }

        /// <summary>
        /// 鼠标左键按下文件时
        /// </summary>
        /// <param name="e"></param>
        public void MouseLeftButtonDownFile(MouseButtonEventArgs e)
        {
            // A single press does nothing; only a double press runs the file.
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
            // The index is not range-checked here. This relies on the previous button being shown
            // only when selIndex > 0.
            int selIndex = ImageItems.IndexOf(SelImageItem);
            SelImageItem = ImageItems[selIndex - 1];
        }

        /// <summary>
        /// 查看下一张图片
        /// </summary>
        public void ShowNextPicture()
        {
            // Likewise, this relies on the next button being shown only when a later image exists.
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
                // default cover image.
                bitmapSource = BitmapFrame.Create(new Uri(path, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
                // The fallback is read from LocalManagementImageDir. If that load also fails, the
                // exception is not caught here.
                bitmapSource = BitmapFrame.Create(new Uri(Path.Combine(GlobalCache.LocalManagementImageDir, "default_cover.jpg")));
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
            // Wraps GetPanoramaDetailAsync and returns its result unchanged.
            return await GetPanoramaDetailAsync(resInfo);
        }

        #endregion
    }
}
