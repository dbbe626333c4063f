using Caliburn.Micro;
using PelneZa;
using PelneZa.Options.ViewModels;
using LocalManagement.Interfaces;
using LocalManagement.ViewModels;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Utils
{
    /// <summary>
    /// A tag list the tag shortcuts act on: the old filter's and V2's tag view models.
    /// </summary>
    public interface ITagListViewModel
    {
        System.Collections.ObjectModel.ObservableCollection<LocalManagement.Models.TagNode> Items { get; }

        int ClickTagNodeId { get; }

        void AddTag(LocalManagement.Models.TagNode selNode);

        void EditTag(LocalManagement.Models.TagNode selNode);

        void DeleteTag(LocalManagement.Models.TagNode selNode);
    }

    /// <summary>
    /// Routes key presses from several views to actions chosen by the configured shortcuts. The
    /// viewer and tag viewmodels are assigned from outside and may stay null.
    /// </summary>
    public class NewShortcutKeyUtil
    {

        private BigPictureViewModel _bigPictureVm;

        private InspirationBigPictureViewModel _inspirationBigPictureVm;

        private ITagListViewModel _tagVm;

        public BigPictureViewModel BigPictureVm { get => _bigPictureVm; set => _bigPictureVm = value; }

        public InspirationBigPictureViewModel InspirationBigPictureVm { get => _inspirationBigPictureVm; set => _inspirationBigPictureVm = value; }

        public ITagListViewModel TagVm { get => _tagVm; set => _tagVm = value; }

        /// <summary>
        /// 旧版渲染器筛选（Filter/RendererViewModel）
        /// </summary>
        public LocalManagement.ViewModels.MyAdd.Filter.RendererViewModel RendererVm { get; set; }

        /// <summary>
        /// 旧版本地分类树（LocalClassifyViewModel）
        /// </summary>
        public LocalManagement.ViewModels.MyAdd.LocalClassifyViewModel LocalClassifyVm { get; set; }





        /// <summary>
        /// 是否按下了指定的按键
        /// </summary>
        /// <param name="key"></param>
        /// <param name="currentVirtualKey"></param>
        /// <returns></returns>
        public static bool IsKeyDown(Mapkeys key, int currentVirtualKey)
        {
            // Unset shortcuts (VirtualKey 0) never match, whatever is pressed.
            if (key.VirtualKey != 0)
            {
                if ((key.VirtualKey & 0xFFFF) == currentVirtualKey)
                {
                    // HasFlag only asks that the configured modifiers be held, so extra modifiers
                    // still match. A shortcut set to ModifierKeys.None matches under any
                    // modifiers, e.g. with Ctrl held as well.
                    return Keyboard.Modifiers.HasFlag(key.ModifierKeys);
                }
            }
            return false;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewShortcutKeyUtil()
        {
        }



        public async void LocalManagement_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyCode is stored as a Win32 virtual-key number, so the WPF Key is converted first.
            // While Alt is held WPF reports Key.System in e.Key, and that is what gets converted.
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            // The settings are read on every key press, so changed shortcuts apply without
            // re-subscribing the handler.
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            // These are separate ifs, not else-ifs, so two actions bound to the same key both run.
            // Handled is never set, so the key keeps routing to other handlers.
            if (IsKeyDown(组信息.刷新, currentVirtualKey))
            {
                // With no selected panel or list, the null-conditional chain skips the action.
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.RefreshImageList(false, null, null);
            }
            if (IsKeyDown(组信息.Escape, currentVirtualKey))
            {
                Caliburn.Micro.IoC.Get<IMgService>().Invoke("hfHideWindowByGesture");
            }
            if (IsKeyDown(组信息.获取选中资源标签, currentVirtualKey))
            {
                var imageViewModel = GlobalCache.GetSelectedDataTypeContentPanel()?.ImageListContent?.ImageViewModel;
                if (imageViewModel != null)
                {
                    var selectedItems = imageViewModel.GetSelectedItems();
                    if (selectedItems.Any())
                    {
                        if (selectedItems.Count == 1)
                        {
                            // This handler is async void. The search check below runs only after
                            // the tag edit's await completes, and an exception from it reaches the
                            // dispatcher.
                            await LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.TagViewModel.ModifyResTags(selectedItems.First());
                        }
                        else
                        {
                            // The first item's DataType is used for the whole selection.
                            await LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.TagViewModel.BatchModifyResTags(selectedItems.First().DataType, selectedItems);
                        }
                    }
                }
            }
            if (IsKeyDown(组信息.搜索或新建标签, currentVirtualKey))
            {
                var imageListContent = GlobalCache.GetSelectedDataTypeContentPanel()?.GetImageListContent();
                imageListContent?.FocusSearchTextBox();
            }
        }


        public void ImageList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            // In this list the 删除分类 shortcut deletes the selected items, not a category.
            if (IsKeyDown(组信息.删除分类, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.DeleteSelectedItems();
            }
            if (IsKeyDown(组信息.复制ID, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.CopyId();
            }
            if (IsKeyDown(组信息.滚动到顶部, currentVirtualKey))
            {
                // Nothing scrolls unless the sender is a DependencyObject and GetVisualChild finds
                // a ScrollViewer under it.
                if (sender is DependencyObject dependencyObject)
                {
                    var scrollViewer = dependencyObject.GetVisualChild<ScrollViewer>();
                    scrollViewer?.ScrollToTop();
                }
            }
            if (IsKeyDown(组信息.滚动到底部, currentVirtualKey))
            {
                if (sender is DependencyObject dependencyObject)
                {
                    var scrollViewer = dependencyObject.GetVisualChild<ScrollViewer>();
                    scrollViewer?.ScrollToBottom();
                }
            }


        }

        public void Classify_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            if (IsKeyDown(组信息.上移分类, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.MoveUpClassify();
            }
            if (IsKeyDown(组信息.下移分类, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.MoveDownClassify();
            }
            if (IsKeyDown(组信息.新增分类, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();

                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.AddLevelClassify();
            }
            if (IsKeyDown(组信息.删除分类, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.DeleteClassify();
            }
            if (IsKeyDown(组信息.分类改名, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.ModifyClassifyName();
            }

        }

        public void BigImage_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            // Both viewers get the call; whichever reference is null is skipped, and if both are
            // set both move.
            if (IsKeyDown(组信息.上一张, currentVirtualKey))
            {
                BigPictureVm?.PreviousPicture();
                InspirationBigPictureVm?.PreviousPicture();
            }
            if (IsKeyDown(组信息.下一张, currentVirtualKey))
            {
                BigPictureVm?.NextPicture();
                InspirationBigPictureVm?.NextPicture();
            }
            if (IsKeyDown(组信息.提高分辨率, currentVirtualKey))
            {
                BigPictureVm?.SwitchRes(true);
                InspirationBigPictureVm?.NextPicture();
            }
            if (IsKeyDown(组信息.降低分辨率, currentVirtualKey))
            {
                BigPictureVm?.SwitchRes(false);
                InspirationBigPictureVm?.PreviousPicture();
            }
            if (IsKeyDown(组信息.切换原图, currentVirtualKey))
            {
                BigPictureVm?.SwitchRes(true);
                InspirationBigPictureVm?.NextPicture();
            }



        }

        public void RendererList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            if (IsKeyDown(组信息.新增分类, currentVirtualKey))
            {
                RendererVm.AddRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
            if (IsKeyDown(组信息.删除分类, currentVirtualKey))
            {
                RendererVm.DeleteRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
            if (IsKeyDown(组信息.分类改名, currentVirtualKey))
            {
                RendererVm.EditRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
        }

        public void LocalClassify_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            if (IsKeyDown(组信息.上移分类, currentVirtualKey))
            {
                LocalClassifyVm.MoveUpClassify();
            }
            if (IsKeyDown(组信息.下移分类, currentVirtualKey))
            {
                LocalClassifyVm.MoveDownClassify();
            }
            if (IsKeyDown(组信息.新增分类, currentVirtualKey))
            {
                LocalClassifyVm.AddLevelClassify();
            }
            if (IsKeyDown(组信息.删除分类, currentVirtualKey))
            {
                LocalClassifyVm.DeleteClassify();
            }
            if (IsKeyDown(组信息.分类改名, currentVirtualKey))
            {
                LocalClassifyVm.ModifyClassifyName();
            }
        }

        public void TagList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = Caliburn.Micro.IoC.Get<IOptionsService>().写入选项.快捷键设置;

            // TagVm has no null check, so it must be assigned before this handler is attached.
            // FirstOrDefault passes null when no item has ClickTagNodeId.
            if (IsKeyDown(组信息.新增分类, currentVirtualKey))
            {
                TagVm.AddTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
            if (IsKeyDown(组信息.删除分类, currentVirtualKey))
            {
                TagVm.DeleteTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
            if (IsKeyDown(组信息.分类改名, currentVirtualKey))
            {
                TagVm.EditTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
        }
    }
}
