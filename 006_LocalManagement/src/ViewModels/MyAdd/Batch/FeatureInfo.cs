/*
 * Holds one feature's picture list and data-source file list for a batch-add screen. Both lists
 * are filled from drag-drop events or file dialogs, and single items can be removed from them.
 * Image paths are wrapped in ImageInfo. Source file paths become CommonModel entries whose icon is
 * chosen from the data type given at construction. After images are added, the first image becomes
 * the selection if nothing was selected yet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    public class FeatureInfo : NotifyBase
    {
        /// <summary>
        /// Fixed at construction. It is passed to the file dialog and to the extension icon lookup
        /// for each source file.
        /// </summary>
        private readonly DataType _dataType;
        private readonly string _name;

        public FeatureInfo(DataType dataType, string name)
        {
            _dataType = dataType;
            _name = name;

            // Both collections are created here, so the add and remove handlers can use them
            // without null checks unless a setter later replaces them with null.
            ImageItems = new ObservableCollection<ImageInfo>();
            SourceFileItems = new ObservableCollection<CommonModel>();
        }

        private DataType DataType => _dataType;

        public string Name => _name;

        private ObservableCollection<ImageInfo> _imageItems;

        /// <summary>
        /// 原画
        /// </summary>
        public ObservableCollection<ImageInfo> ImageItems
        {
            get { return _imageItems; }
            set { Set(ref _imageItems, value, nameof(ImageItems)); }
        }

        private ImageInfo _selImageItem;

        public ImageInfo SelImageItem
        {
            get { return _selImageItem; }
            set
            {
                Set(ref _selImageItem, value, nameof(SelImageItem));
            }
        }

        private ObservableCollection<CommonModel> _sourceFileItems;

        /// <summary>
        /// 数据源文件
        /// </summary>
        public ObservableCollection<CommonModel> SourceFileItems
        {
            get { return _sourceFileItems; }
            set { Set(ref _sourceFileItems, value, nameof(SourceFileItems)); }
        }

        /// <summary>
        /// 处理拖拽图层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void ImageGrid_OnDrop(object sender, DragEventArgs e)
        {
            // The paths are awaited first, so the selection check below runs only after every
            // dropped image has been added.
            var paths = await FileDropUtil.GetDropImageFiles(sender, e);
            paths.ForEachEx(AddDroppedImage);
            // An existing selection is kept. Otherwise the first image is selected, which stays
            // null when the list is still empty.
            if (SelImageItem != null) return;
            var imgInfo =  ImageItems.FirstOrDefault();
            SelImageItem =imgInfo;
        }

        public void Images_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            FileDropUtil.SelectImageFilesDialog().ForEachEx(AddSelectedImage);

            if (SelImageItem != null) return;
            var imgInfo = ImageItems.FirstOrDefault();
            SelImageItem = imgInfo;
        }

        public void ClearImages(ImageInfo imageInfo)
        {
            // Only the collection changes. SelImageItem keeps its value even when the removed
            // image was the selected one.
            ImageItems.Remove(imageInfo);
        }

        /// <summary>
        /// 文件拖拽处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void FileGrid_OnDrop(object sender, DragEventArgs e)
        {
            FileDropUtil.GetDropFiles(sender, e).ForEachEx(AddDroppedFile);
        }

        public void Files_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FileDropUtil.SelectFilesDialog(DataType, null).ForEachEx(AddSelectedFile);
        }

        public void ClearSourceFile(CommonModel model)
        {
            SourceFileItems.Remove(model);
        }

        /// <summary>
        /// 生成common
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private CommonModel CreateCommonModel(string e)
        {
            // Name is the file name without extension, for example "C:\data\roads.shp" gives
            // "roads", while Data keeps the full path.
            var commonModel = new CommonModel(0, "", false, false, null, null)
            {
                Name = System.IO.Path.GetFileNameWithoutExtension(e),
                Data = e,
                ExtraData = RendererInfo.GetFileExtImage(e, DataType)
            };
            return commonModel;
        }

        private void AddDroppedImage(string e)
        {
            ImageItems.Add(new ImageInfo(e));
        }

        private void AddSelectedImage(string e)
        {
            ImageItems.Add(new ImageInfo(e));
        }

        /// <summary>
        /// Dropped and dialog-selected files both go through CreateCommonModel, so they produce
        /// identical entries. Adding the same path twice gives two items.
        /// </summary>
        private void AddDroppedFile(string e)
        {
            SourceFileItems.Add(CreateCommonModel(e));
        }

        private void AddSelectedFile(string e)
        {
            SourceFileItems.Add(CreateCommonModel(e));
        }
    }
}
