/*
 * Backs a WPF form for adding a new resource entry or editing an existing one, with a name,
 * remark, rating, tags, classification, style and an ordered image list with one cover. The
 * constructor builds empty collections, and then LoadData sets the view flags and copy-texts for
 * the DataType and takes in any pending quick-picture paths. InitModifyData fills the form from an
 * existing record. IsModify and IsModifyImages act as dirty flags: the property setters, the
 * image-list change handler and the dialog handlers set them, and LoadData and InitModifyData
 * clear them once their own assignments are done. Image add, delete, cover and navigation methods
 * keep SelImageItem pointing into ImageItems.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Filter;
using LocalManagement.ViewModels.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    public class TextViewModel : ScreenEx
    {
        public TextViewModel(DataType dataType)
        {
            DataType = dataType;
            // Assigning SelClassify and SelStyle here goes through their setters, which set
            // IsModify, so LoadData and InitModifyData clear it again afterwards.
            SelClassify = TreeNode.CreateDefaultNode(dataType, null);
            // Placeholder style with id -1 until a real one is chosen or loaded.
            SelStyle = new CommonModel(-1, "无", false, false, null, null);
            Tags = new BindableCollection<TagNode>();
            ImageItems = new BindableCollection<ImageInfo>();
            // Every add, remove or clear on the list re-raises both navigation guards and marks
            // the images as modified.
            ImageItems.CollectionChanged += delegate
            {
                NotifyOfPropertyChange(() => CanShowPreviousPicture);
                NotifyOfPropertyChange(() => CanShowNextPicture);
                IsModifyImages = true;
            };
            // TagsStr is rebuilt from the tag names on each collection change, for example tags
            // "wood" and "oak" give "wood,oak".
            Tags.CollectionChanged += delegate { TagsStr = string.Join(",", Tags.Select(t => t.Name)); };
        }

        public DataType DataType { get; }

        private ThingInfo _resInfo;

        public ThingInfo ResInfo
        {
            get => _resInfo;
            set
            {
                _resInfo = value;
            }
        }

        private PullResApiInfo _resApiInfo;

        public PullResApiInfo ResApiInfo
        {
            get => _resApiInfo;
            set
            {
                _resApiInfo = value;
            }
        }

        /// <summary>
        /// Edit mode is decided only by whether InitModifyData has stored a record in ResInfo.
        /// </summary>
        public bool IsModifyView => ResInfo != null;

        private bool _isModify;

        public bool IsModify
        {
            get => _isModify;
            set
            {
                _isModify = value;
            }
        }

        private bool _isModifyImages;

        /// <summary>
        /// 是否修改图片
        /// </summary>
        public bool IsModifyImages
        {
            get => _isModifyImages;
            set
            {
                _isModifyImages = value;
            }
        }

        private CopyMapsType _copyMapsType;

        public CopyMapsType CopyMapsType
        {
            get => _copyMapsType;
            set
            {
                _copyMapsType = value;
            }
        }

        private BindableCollection<ImageInfo> _imageItems;

        /// <summary>
        /// 图片列表
        /// </summary>
        public BindableCollection<ImageInfo> ImageItems
        {
            get => _imageItems;
            set => Set(ref _imageItems, value);
        }

        private ImageInfo _selImageItem;

        /// <summary>
        /// 选中的图片
        /// </summary>
        public ImageInfo SelImageItem
        {
            get => _selImageItem;
            set
            {
                Set(ref _selImageItem, value);
                NotifyOfPropertyChange(() => CanShowPreviousPicture);
                NotifyOfPropertyChange(() => CanShowNextPicture);
            }
        }

        private string _resName;

        /// <summary>
        /// 资源名称
        /// </summary>
        public string ResName
        {
            get => _resName;
            set
            {
                Set(ref _resName, value);
                IsModify = true;
            }
        }

        private string _resRemark;

        /// <summary>
        /// 备注
        /// </summary>
        public string ResRemark
        {
            get => _resRemark;
            set
            {
                Set(ref _resRemark, value);
                IsModify = true;
            }
        }

        private bool _isPanorama;

        /// <summary>
        /// 是否全景
        /// </summary>
        public bool IsPanorama
        {
            get => _isPanorama;
            set
            {
                Set(ref _isPanorama, value);
                IsModify = true;
            }
        }

        private Visibility _panoramaVisibility;

        /// <summary>
        /// 全景开关可见性
        /// </summary>
        public Visibility PanoramaVisibility
        {
            get => _panoramaVisibility;
            set => Set(ref _panoramaVisibility, value);
        }

        private string _textureLibPath;

        /// <summary>
        /// 贴图库路径
        /// </summary>
        public string TextureLibPath
        {
            get => _textureLibPath;
            set => Set(ref _textureLibPath, value);
        }

        private bool _isPictureTypeView;

        /// <summary>
        /// 是否是图片类型数据
        /// </summary>
        public bool IsPictureType
        {
            get => _isPictureTypeView;
            set
            {
                Set(ref _isPictureTypeView, value);
            }
        }

        private bool _isNotStyle;

        /// <summary>
        /// 是否不显示风格
        /// </summary>
        public bool IsNotStyle
        {
            get => _isNotStyle;
            set
            {
                Set(ref _isNotStyle, value);
            }
        }

        private bool _isShowCopyMaps;

        /// <summary>
        /// 是否显示图纸复制数据
        /// </summary>
        public bool IsShowCopyMaps
        {
            get => _isShowCopyMaps;
            set
            {
                Set(ref _isShowCopyMaps, value);
            }
        }

        private TreeNode _selClassify;

        /// <summary>
        /// 资源分类
        /// </summary>
        public TreeNode SelClassify
        {
            get => _selClassify;
            set
            {
                Set(ref _selClassify, value);
                IsModify = true;
            }
        }

        private CommonModel _selStyle;

        /// <summary>
        /// 选择的风格
        /// </summary>
        public CommonModel SelStyle
        {
            get => _selStyle;
            set
            {
                Set(ref _selStyle, value);
                IsModify = true;
            }
        }

        public BindableCollection<TagNode> Tags { get; set; }

        private string _tagsStr;

        /// <summary>
        /// 标签
        /// </summary>
        public string TagsStr
        {
            get => _tagsStr;
            set => Set(ref _tagsStr, value);
        }

        private int _stars;

        /// <summary>
        /// 评分
        /// </summary>
        public int Stars
        {
            get => _stars;
            set
            {
                Set(ref _stars, value);
                // The stored rating is on half the scale of Stars, so a stored 3 matches Stars 6.
                // Unlike the other setters, this one sets IsModify only when the rating differs.
                // ResDetailInfo is read only in modify view, so a new entry never touches the null
                // ResInfo.
                IsModify = IsModify || (IsModifyView && value != ResInfo.ResDetailInfo!.Stars * 2);
            }
        }

        private string _copyMapsText1;

        public string CopyMapsText1
        {
            get => _copyMapsText1;
            set => Set(ref _copyMapsText1, value);
        }

        private string _copyMapsText2;

        public string CopyMapsText2
        {
            get => _copyMapsText2;
            set => Set(ref _copyMapsText2, value);
        }

        private string _copyMapsText3;

        public string CopyMapsText3
        {
            get => _copyMapsText3;
            set => Set(ref _copyMapsText3, value);
        }

        public override void LoadData()
        {
            base.LoadData();
            // Flags derived from DataType: 360 and full-view pictures hide style and count as
            // picture types, and material and light also hide style.
            IsPictureType = DataType == DataType.Picture360 || DataType == DataType.FullView;
            IsNotStyle = DataType == DataType.Picture360 || DataType == DataType.FullView || DataType == DataType.Material || DataType == DataType.Light;
            IsShowCopyMaps = DataType == DataType.Model || DataType == DataType.Material || DataType == DataType.Light || DataType == DataType.Scene;
            // Clears the flag that the constructor's default classify and style assignments
            // raised.
            IsModify = false;
            // With no command-line arguments after the program path the joined string is empty,
            // and the first set of three texts is used. Otherwise two texts are used and the
            // second is left blank.
            if (string.IsNullOrEmpty(string.Join(" ", Environment.GetCommandLineArgs().Skip(1))))
            {
                CopyMapsText1 = ResourceStrings.ResourceLookup.GetResource(25596);
                CopyMapsText2 = ResourceStrings.ResourceLookup.GetResource(25616);
                CopyMapsText3 = ResourceStrings.ResourceLookup.GetResource(25640);
            }
            else
            {
                CopyMapsText1 = ResourceStrings.ResourceLookup.GetResource(25652);
                CopyMapsText2 = "";
                CopyMapsText3 = ResourceStrings.ResourceLookup.GetResource(25662);
            }

            // For a new entry, Model shows the panorama switch, 360 and full-view pictures
            // collapse it so it takes no layout space, and other types hide it but keep its space.
            // Edit mode always hides it.
            if (ResInfo == null)
            {
                if (DataType == DataType.Model)
                {
                    PanoramaVisibility = Visibility.Visible;
                }
                else if (DataType == DataType.Picture360)
                {
                    PanoramaVisibility = Visibility.Collapsed;
                }
                else if (DataType == DataType.FullView)
                {
                    PanoramaVisibility = Visibility.Collapsed;
                }
                else
                {
                    PanoramaVisibility = Visibility.Hidden;
                }
            }
            else
            {
                PanoramaVisibility = Visibility.Hidden;
            }

            // Pending quick-picture paths are used once: they are added, then cleared so a later
            // LoadData does not add them again. IsPanorama = true also sets IsModify after the
            // reset above.
            if (!GlobalCache.FastPicPathList.Any())
                return;
            AddImage(GlobalCache.FastPicPathList.ToArray());
            GlobalCache.FastPicPathList.Clear();
            IsPanorama = true;
        }

        /// <summary>
        /// Being async void, callers cannot await it. The flag resets at the end run only after
        /// both awaited lookups finish.
        /// </summary>
        public async void InitModifyData(ThingInfo resInfo, PullResApiInfo resApiInfo)
        {
            ResInfo = resInfo;
            ResApiInfo = resApiInfo;
            ResName = resApiInfo.res_name;
            // Adding images raises the list's change handler and marks IsModifyImages, which is
            // cleared at the end.
            ImageItems.AddRange(resInfo.ImageList.Select(t => new ImageInfo(t.ImageRelativePath)));
            // Selects the cover image if one exists, else the first image, or null when the record
            // has no images.
            SelImageItem = ImageItems.FirstOrDefault(t => t.IsCover) ?? ImageItems.FirstOrDefault();
            Stars = resApiInfo.star_level;
            // The tag list is fetched only when the record names some tags, and only tags whose
            // names match are added.
            var tagNames = TagNode.SplitTagName(resApiInfo.tagname_list);
            if (tagNames.Any())
            {
                var tagList = await GlobalCache.GetTagListAsync(resInfo.DataType, true);
                Tags.AddRange(tagList.Where(t => tagNames.Contains(t.Name)));
            }

            var classify = GlobalCache.GetClassify(DataType, resApiInfo.class_id);
            // When no classification matches class_id, the default node from the constructor
            // stays.
            if (classify != null)
                SelClassify = new TreeNode(DataType, classify.class_name, classify.class_id);

            var value = await GlobalCache.GetStyleAsync(DataType, resApiInfo.style_id);
            if (value != null)
                SelStyle = value;
            else
                SelStyle = new CommonModel(-1, ResourceStrings.ResourceLookup.GetResource(46410), false, false, null, null);

            ResRemark = resApiInfo.remark;

            // The setters called above all mark the form as changed, so both flags are cleared
            // last to leave a freshly loaded record clean.
            IsModify = false;
            IsModifyImages = false;
            PanoramaVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            ResName = "";
            ResRemark = "";
            // Selection is cleared before the list so that it never points at a removed item.
            // Clearing the list then marks IsModifyImages.
            SelImageItem = null;
            ImageItems.Clear();
            // Tags, classification and style are left as they are. In modify view, Stars = 0
            // sets IsModify when it differs from the stored rating.
            Stars = 0;
        }

        /// <summary>
        /// 复制图纸网代理
        /// </summary>
        public void CopyMapsAgents(object obj)
        {
            // Convert.ToInt32 accepts a boxed number or a numeric string from the command
            // parameter. It gives 0 for null and throws on a non-numeric string.
            CopyMapsType = (CopyMapsType) Convert.ToInt32(obj);
        }

        /// <summary>
        /// 设置贴图库路径
        /// </summary>
        public void SettingTextureLibPath()
        {
            var selectedPath = TextureLibPath;
            // The current path is passed by ref as the starting folder, and TextureLibPath changes
            // only when the dialog returns true.
            if (FileUtil.SelectFolder("贴图库路径设置", ref selectedPath))
                TextureLibPath = selectedPath;
        }

        /// <summary>
        /// 展开上一张图片
        /// </summary>
        public void ShowPreviousPicture()
        {
            var num = ImageItems.IndexOf(SelImageItem);
            if (num == -1)
                return;
            // Wraps around, so from the first image it moves to the last. With nothing selected
            // IndexOf gives -1 and nothing happens.
            SelImageItem = num == 0 ? ImageItems.Last() : ImageItems[num - 1];
        }

        /// <summary>
        /// 是否显示上一张图片
        /// </summary>
        public bool CanShowPreviousPicture => ImageItems.IndexOf(SelImageItem) > 0;

        /// <summary>
        /// 展开下一张图片
        /// </summary>
        public void ShowNextPicture()
        {
            var num = ImageItems.IndexOf(SelImageItem);
            if (num == -1)
                return;
            // Wraps from the last image back to the first.
            SelImageItem = num == ImageItems.Count - 1 ? ImageItems.First() : ImageItems[num + 1];
        }

        /// <summary>
        /// 是否显示下一张图片
        /// </summary>
        public bool CanShowNextPicture
        {
            get
            {
                var num = ImageItems.IndexOf(SelImageItem);
                // True only for positions 0 to Count-2. With 3 images, positions 0 and 1 are true
                // and 2 is false.
                return num >= 0 && num < ImageItems.Count - 1;
            }
        }

        /// <summary>
        /// 设置为封面
        /// </summary>
        public void SettingCover()
        {
            if (SelImageItem == null)
                return;
            // All other cover marks are cleared first, so only the selected image ends up marked.
            ImageItems.ForEachEx((v) => v.IsCover = false);
            SelImageItem.IsCover = true;
            IsModifyImages = true;
        }

        /// <summary>
        /// 删除所选图片
        /// </summary>
        public void DeleteImage()
        {
            if (SelImageItem == null)
                return;
            // Images whose path starts with "http" are refused with a message and stay in the
            // list.
            if (SelImageItem.ImageUrl.StartsWith("http"))
            {
                ShowMessage(ResourceStrings.ResourceLookup.GetResource(25742));
                return;
            }

            var index = ImageItems.IndexOf(SelImageItem);
            if (index == -1)
                return;
            ImageItems.RemoveAt(index);
            if (!ImageItems.Any())
            {
                SelImageItem = null;
                return;
            }

            // Selection moves to the previous image, or to the new first one when the first was
            // removed. For example, deleting b from [a, b, c] selects a.
            SelImageItem = index == 0 ? ImageItems.First() : ImageItems[index - 1];
            // If the removed image was the only cover, the first remaining image becomes the
            // cover.
            if (ImageItems.Any(t => t.IsCover))
                return;
            ImageItems.First().IsCover = true;
        }

        /// <summary>
        /// 拖拽添加
        /// </summary>
        public async void ImageGrid_OnDrop(object sender, DragEventArgs e)
        {
            var files = await FileDropUtil.GetDropImageFiles(sender, e);
            AddImage(files.ToArray());
        }

        /// <summary>
        /// 选择图片添加
        /// </summary>
        public void Pictures_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var paths = FileDropUtil.SelectImageFilesDialog();
            // When the dialog returns no files the method returns before the list is touched.
            if (!paths.Any())
                return;
            AddImage(paths.ToArray());
            if (DataType != DataType.Picture360)
                return;
            if (SelImageItem == null)
                return;
            if (string.IsNullOrEmpty(ResName))
                ResName = Path.GetFileNameWithoutExtension(SelImageItem.ImageUrl);
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        public void AddImage(params string[] urls)
        {
            if (!urls.Any())
                return;
            // Drops paths already in the list and duplicate paths within urls, so for existing [a]
            // and urls [a, b, b] only b is added. HashSet enumeration order is not guaranteed to
            // match the input order.
            var hashSet = new HashSet<string>();
            foreach (var url in urls)
            {
                if (ImageItems.FirstOrDefault(t => t.ImageUrl == url) != null)
                    continue;
                hashSet.Add(url);
            }

            hashSet.ForEachEx(url => ImageItems.Add(new ImageInfo(url)));

            if (SelImageItem == null)
            {
                // With nothing selected, the first image is selected and marked as cover. Other
                // cover marks are not cleared here.
                SelImageItem = ImageItems.FirstOrDefault();
                if (SelImageItem != null)
                    SelImageItem.IsCover = true;
            }

            if (DataType != DataType.Picture360 && DataType != DataType.FullView)
                return;

            if (SelImageItem == null)
                return;
            // For 360 and full-view pictures an empty name is filled from the selected image's
            // file name without extension, so "C:\pics\room.jpg" gives "room". This also sets
            // IsModify.
            if (string.IsNullOrEmpty(ResName))
                ResName = Path.GetFileNameWithoutExtension(SelImageItem.ImageUrl);
        }

        public async void OpenClassifyView()
        {
            var tuple = await SelectLocalClassifyViewModel.OpenClassifyView(null, DataType);
            // Item1 is the dialog's confirm flag, and the classification changes only when it is
            // true.
            if (!tuple.Item1)
                return;
            SelClassify = tuple.Item2;
            IsModify = true;
        }

        public async void OpenStyleView()
        {
            // The current style id is passed to the dialog. A confirmed result with a null style
            // is ignored.
            var tuple = await StyleViewModel.OpenStyleView(null, DataType, SelStyle.Id);
            if (!tuple.Item1 || tuple.Item2 == null)
                return;
            SelStyle = tuple.Item2;
            IsModify = true;
        }

        public async void OpenTagsView()
        {
            // The dialog starts from the names of the current tags and shows its confirm button.
            var tagViewModel = new TagViewModel(DataType, Tags.Select(t => t.Name));
            tagViewModel.IsShowDetermineBtn = true;
            var result = await TagViewModel.OpenTagView(tagViewModel, "");
            if (result != true)
                return;
            // Tags is replaced as a whole, so TagsStr is rebuilt by the clear and again by the
            // add.
            Tags.Clear();
            Tags.AddRange(tagViewModel.GetSelectedItems());
            if (!IsModifyView)
                return;
            // Both name lists are sorted before joining, so a change in order alone does not set
            // IsModify. For example, old "b,a" and new "a,b" both give "a,b". New entries return
            // before this check and set no flag.
            var oldTags = string.Join(",", ResInfo.GetTagNames().OrderBy(t => t));
            var newTags = string.Join(",", Tags.Select(t => t.Name).OrderBy(t => t));
            if (oldTags != newTags)
                IsModify = true;
        }
    }
}
