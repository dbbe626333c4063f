using System.Linq;
using System.Windows.Input;
using PelneZa.Options.ViewModels;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;

namespace LocalManagement.Utils
{
    /// <summary>
    /// The shortcut actions on the selected panel of the new UI (V2): they come into the build with V2.
    /// </summary>
    public partial class NewShortcutKeyUtil
    {
        private InspirationBigPictureViewModel _inspirationBigPictureVm;

        public InspirationBigPictureViewModel InspirationBigPictureVm { get => _inspirationBigPictureVm; set => _inspirationBigPictureVm = value; }

        async partial void SelectedPanel_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息)
        {
            if (IsKeyDown(组信息.RefreshPage, currentVirtualKey))
            {
                // With no selected panel or list, the null-conditional chain skips the action.
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.RefreshImageList(false, null, null);
            }
            if (IsKeyDown(组信息.AddedTags, currentVirtualKey))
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
            if (IsKeyDown(组信息.SearchOnMouseFocus, currentVirtualKey))
            {
                var imageListContent = GlobalCache.GetSelectedDataTypeContentPanel()?.GetImageListContent();
                imageListContent?.FocusSearchTextBox();
            }
        }

        partial void SelectedImageList_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息)
        {
            // In this list the 删除分类 shortcut deletes the selected items, not a category.
            if (IsKeyDown(组信息.DeleteOnMouseFocus, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.DeleteSelectedItems();
            }
            if (IsKeyDown(组信息.CopyId, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.CopyId();
            }
        }

        public void Classify_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            if (IsKeyDown(组信息.ClassificationMoveUp, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.MoveUpClassify();
            }
            if (IsKeyDown(组信息.ClassificationMoveDown, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.MoveDownClassify();
            }
            if (IsKeyDown(组信息.NewClassification, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();

                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.AddLevelClassify();
            }
            if (IsKeyDown(组信息.DeleteOnMouseFocus, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.DeleteClassify();
            }
            if (IsKeyDown(组信息.RenameOnMouseFocus, currentVirtualKey))
            {
                var dtc = GlobalCache.GetSelectedDataTypeContentPanel();
                var imageListContent = dtc?.GetImageListContent();
                imageListContent?.ModifyClassifyName();
            }

        }

        partial void InspirationBigImage_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息)
        {

            if (IsKeyDown(组信息.SwitchLeftOnList, currentVirtualKey))
            {
                InspirationBigPictureVm?.PreviousPicture();
            }
            if (IsKeyDown(组信息.SwitchRightOnList, currentVirtualKey))
            {
                InspirationBigPictureVm?.NextPicture();
            }
            if (IsKeyDown(组信息.ModelPageDown, currentVirtualKey))
            {
                InspirationBigPictureVm?.NextPicture();
            }
            if (IsKeyDown(组信息.ModelPageUp, currentVirtualKey))
            {
                InspirationBigPictureVm?.PreviousPicture();
            }
            if (IsKeyDown(组信息.ModelPageSwitchOnView, currentVirtualKey))
            {
                InspirationBigPictureVm?.NextPicture();
            }



        }
    }
}
