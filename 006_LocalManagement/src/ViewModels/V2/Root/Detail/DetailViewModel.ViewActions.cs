/*
 * Action handlers for the resource detail screen, called from its view. Most public methods are
 * thin entry points: some record a user-behavior id through GlobalCache, and most forward to
 * helpers elsewhere in this class or to shared dialogs. ResInfo, ImageItems and SelImageItem are
 * the shared state. The position of SelImageItem in ImageItems decides which previous/next picture
 * buttons show and which image those buttons select. RebuildClassifyTree turns the resource's
 * class id into a "root > a > b" path using the cached classify list, falling back to the data
 * type's default root node. LoadFileIcon decodes a path as an image, or uses a system icon when
 * that fails.
 */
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

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 打开卡片视图
        /// </summary>
        public void OpenStyleView()
        {
            StyleInfo();
        }

        /// <summary>
        /// 打开 Classify 视图
        /// 包含资料库选择与新分类定义
        /// </summary>
        public void OpenClassifyView()
        {
            ClassifyTagClick();
        }

        /// <summary>
        /// 获取 “资料库” > “a” > “b” 格式的选中节点名称
        /// 并赋值选中的节点
        /// </summary>
        private void RebuildClassifyTree()
        {
            // The data type and the class id both come from GetPullResApiInfo, and the class id is
            // compared with the default root node's id to choose the branch.
            DataType dataType = (DataType)GetPullResApiInfo().res_type;

            int thingClassifyId = GetPullResApiInfo().class_id;
            TreeNode selClassify = TreeNode.CreateDefaultNode(dataType, null);
            // When the class is the root, only the display name is set here. SelClassify is
            // assigned later only if it is still null.
            if (thingClassifyId == selClassify.Id)  // 当前物体类型为根
            {
                SelClassifyName = selClassify.Name;
            }
            else
            {
                // Builds an id-to-node map from the cached list, keeping only entries of the
                // current data type. If an id appears twice, the later entry replaces the earlier
                // one.
                List<LocalClassifyInfo> tree = GlobalCache.GetClassifyList(dataType, true);

                Dictionary<int, TreeNode> keyPairs = new Dictionary<int, TreeNode>();
                foreach (LocalClassifyInfo item in tree)
                {
                    if (item.type_id != (int)dataType) { continue; }

                    TreeNode model = new TreeNode(dataType, item.class_name, item.class_id);
                    model.ParentId = item.class_pid;
                    keyPairs[item.class_id] = model;
                }

                if (keyPairs.ContainsKey(thingClassifyId))
                {
                    SelClassify = keyPairs[thingClassifyId];

                    // 获取树向节点
                    TreeNode searchClassify = SelClassify;
                    string pathName = "";
                    // Walks up through ParentId and puts each name in front of the path so far.
                    // Example: if node 7 "b" has parent 5 "a", and 5's parent is not in the map,
                    // pathName goes "b" and then "a > b". A missing ParentId becomes 0, and the
                    // walk ends at the first parent id that is not in the map.
                    while (true)
                    {
                        if (searchClassify == null) { break; }

                        // 获取路径名称
                        pathName = $@"{searchClassify.Name}{(string.IsNullOrEmpty(pathName) ? "" : @" > ")}{pathName}";

                        // 处理向上节点
                        int parentId = searchClassify.ParentId.GetValueOrDefault(0);
                        searchClassify = keyPairs.ContainsKey(parentId) ? keyPairs[parentId] : null;
                    }

                    SelClassifyName = pathName;
                }
            }

            // Reached when the class id was not found in the map, or when the root branch left
            // SelClassify unset. The default root node and its name are used.
            if (SelClassify == null)
            {
                SelClassify = selClassify;
                SelClassifyName = selClassify.Name;
            }
        }

        /// <summary>
        /// 重命名物体名称
        /// </summary>
        /// <param name="newResName"></param>
        public void EditResName(string newResName)
        {
            UploadResource(newResName);
        }

        /// <summary>
        /// 鼠标进入图片
        /// </summary>
        public void MouseEnterImage()
        {
            // 设置按钮显隐
            if (ImageItems.Count == 1)
            {
                // With exactly one image there is nowhere to move, so both buttons stay hidden.
                IsShowPreviousPictureBtn = false;
                IsShowNextPictureBtn = false;
                return;
            }

            // IndexOf returns -1 when SelImageItem is not in the list, which hides the previous
            // button. Example: with 3 items, index 0 shows only next, index 2 shows only previous,
            // and index 1 shows both.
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
            // Dragging is only queried when a resource is loaded.
            if (ResInfo != null) { ResDragDropUtil.QueryContinueDrag(ResInfo); }
        }

        /// <summary>
        /// 以图搜图
        /// </summary>
        public void SearchPicture()
        {
            if (ResInfo == null) { return; }

            // If no image is selected, a null relative path is passed on.
            GlobalCache.SearchPicture(false, ResInfo.DataType, SelImageItem?.ImageRelativePath);
        }

        /// <summary>
        /// 从云端下载
        /// </summary>
        public void DownloadFromCloud()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo9);
            if (ResInfo != null)
            {
                // The single resource is wrapped in an array because the download dialog takes a
                // list of resources.
                DownloadLocalResViewModel.Show(new ThingInfo[] { ResInfo });
            }
        }

        /// <summary>
        /// 上传到云端
        /// </summary>
        public void UploadToCloud()
        {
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
        public void DeleteResTag(TagNode tag)
        {
            RemoveTag(tag);
        }

        /// <summary>
        /// 显示文件列表右键菜单
        /// </summary>
        public void ShowFileListRightMenu()
        {
            // The context menu opens, and the interaction is recorded, only while a file in the
            // list is selected.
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
            // Callers can pass false to close the menu without recording an interaction.
            if (isRecord) GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo13);
            IsShowFileListRightMenu = false;
        }

        /// <summary>
        /// 使用选中的 3ds Max 版本打开选中的文件
        /// </summary>
        public void OpenMaxWithModel(CommonModel info)
        {
            ApplyCommonInfo(info);
        }

        /// <summary>
        /// 执行文件
        /// </summary>
        public void ExecuteFile() { OpenFileAsync(true); }

        /// <summary>
        /// 执行文件
        /// </summary>
        /// <param name="isRecord">是否记录交互</param>
        private void OpenFileAsync(bool isRecord)
        {
            OpenSelFileItem(isRecord);
        }

        /// <summary>
        /// 打开资源路径
        /// </summary>
        public void OpenResPath()
        {
            OpenFileLocation();
        }

        /// <summary>
        /// 双击文件列表中的文件
        /// </summary>
        /// <param name="e"></param>
        public void MouseLeftButtonDownFile(MouseButtonEventArgs e)
        {
            // A ClickCount of 1 is a single click and is ignored, so only double or further clicks
            // open the file.
            if (e.ClickCount <= 1) { return; }

            // Passes false so the open itself records nothing, then records the double-click id
            // DetailInfo14 instead of the one used by ExecuteFile.
            OpenFileAsync(false);
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo14);
        }

        /// <summary>
        /// 查看上一张
        /// </summary>
        public void ShowPreviousPicture()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture2);
            int index = ImageItems.IndexOf(SelImageItem);
            // Expects a predecessor to exist, which the previous button shown by MouseEnterImage
            // signals. At index 0 the lookup at -1 would be out of range.
            SetSelImageItem(ImageItems[index - 1], false);
        }

        /// <summary>
        /// 查看下一张
        /// </summary>
        public void ShowNextPicture()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture3);
            int index = ImageItems.IndexOf(SelImageItem);
            // Likewise expects a following image. The next button is shown only when the index is
            // below Count - 1.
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
                // Both a bad URI and a file that cannot be decoded as an image throw here, and the
                // catch handles both.
                icon = new BitmapImage(new Uri(path));
            }
            catch (Exception)
            {
                // Falls back to the icon IconHelp returns for the path, so a non-image file still
                // gets an icon.
                icon = IconHelp.GetSystemIconByPath(16, path);
            }
            return icon;
        }
    }
}
