/*
 * Holds the bindable state of a right-side menu: three collaborators fixed at construction (a
 * DataType, an ImageViewModel and a DetailViewModel), five observable lists of CommonModel items,
 * many single CommonModel entries, a star rating and several visibility flags. The constructor
 * stores the collaborators and creates the five lists. After that, the view and other code read
 * and write the properties. Most setters go through Set inherited from ScreenEx. ResInfo, ResInfos
 * and the busy flag write their fields directly instead. None of these members calls into the
 * models or the collaborators; they only hold values.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.V2.Root.Detail;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Static, so every RightMenuViewModel shares this one reference, and whichever instance
        /// was stored last is what all readers see.
        /// </summary>
        internal static RightMenuViewModel Instance;

        /// <summary>
        /// These three are readonly and assigned only in the constructor. The DataType, ImageListVm
        /// and DetailVm properties expose them for the menu's whole lifetime.
        /// </summary>
        private readonly DataType dataType;
        private readonly ImageViewModel imageListVm;
        private readonly DetailViewModel detailVm;

        private bool isBusy;
        private bool isReady;
        private CommonModel pendingModel;
        private CommonModel buyNobleModel;

        /// <summary>
        /// The arguments are stored as given, with no null check. A null collaborator only shows up
        /// later, when something reads DataType, ImageListVm or DetailVm and uses the result.
        /// </summary>
        public RightMenuViewModel(DataType dataType,ImageViewModel vm, DetailViewModel detailVm)
        {
            this.dataType = dataType;
            this.imageListVm = vm;
            this.detailVm = detailVm;

            // Creating the five lists here means consumers start with empty collections rather
            // than null, so they can add items straight away. Replacing a list later through its
            // setter swaps in a new instance. Anything still holding the old instance keeps the
            // old items and sees no further changes.
            MaxVersionItems = new ObservableCollection<CommonModel>();
            RendererFolderItems = new ObservableCollection<CommonModel>();
            RendererRarItems = new ObservableCollection<CommonModel>();
            CompressionItems = new ObservableCollection<CommonModel>();
            DecompressItems = new ObservableCollection<CommonModel>();
        }

        public DataType DataType => dataType;

        public ImageViewModel ImageListVm => imageListVm;

        public DetailViewModel DetailVm => detailVm;

        /// <summary>
        /// A plain auto-property that does not go through Set. It stays null until assigned.
        /// </summary>
        public List<ThingInfo> ResInfos { get; set; }

        private ThingInfo resInfo;
        /// <summary>
        /// The setter assigns the field directly rather than calling Set as the neighbouring
        /// properties do. Whatever Set does for those properties is therefore skipped when ResInfo
        /// changes.
        /// </summary>
        public ThingInfo ResInfo
        {
            get => resInfo;
            set
            {
                resInfo = value;
            }
        }

        /// <summary>
        /// GetIsBusy and SetIsBusy are private, plain accessors to isBusy. Like ResInfo, the write
        /// does not pass through Set.
        /// </summary>
        private bool GetIsBusy()
        {
            return isBusy;
        }

        private void SetIsBusy(bool value)
        {
            isBusy = value;
        }

        private bool isShowMenu;

        /// <summary>
        /// Defaults to false. The value changes only when something assigns it, and that assignment
        /// goes through Set.
        /// </summary>
        public bool IsShowMenu
        {
            get => isShowMenu;
            set
            {
                Set(ref isShowMenu, value);
            }
        }

        private ObservableCollection<CommonModel> maxVersionItems;
        public ObservableCollection<CommonModel> MaxVersionItems { get => maxVersionItems; set => Set(ref maxVersionItems, value); }

        private ObservableCollection<CommonModel> rendererFolderItems;
        public ObservableCollection<CommonModel> RendererFolderItems { get => rendererFolderItems; set => Set(ref rendererFolderItems, value); }

        private ObservableCollection<CommonModel> rendererRarItems;
        public ObservableCollection<CommonModel> RendererRarItems { get => rendererRarItems; set => Set(ref rendererRarItems, value); }

        private ObservableCollection<CommonModel> compressionItems;
        public ObservableCollection<CommonModel> CompressionItems { get => compressionItems; set => Set(ref compressionItems, value); }

        private ObservableCollection<CommonModel> decompressItems;
        public ObservableCollection<CommonModel> DecompressItems { get => decompressItems; set => Set(ref decompressItems, value); }

        /// <summary>
        /// RefreshModel and every single CommonModel property below it follow one pattern: a
        /// private field that is null until assigned, and a setter that goes through Set. Anything
        /// reading them must allow for null before the entry is filled in.
        /// </summary>
        private CommonModel refreshModel;
        public CommonModel RefreshModel { get => refreshModel; set { Set(ref refreshModel, value); } }

        private CommonModel lookBigPictureModel;
        public CommonModel LookBigPictureModel { get => lookBigPictureModel; set { Set(ref lookBigPictureModel, value); } }

        private CommonModel copyIdModel;
        public CommonModel CopyIdModel { get => copyIdModel; set { Set(ref copyIdModel, value); } }

        private CommonModel collectMgntModel;
        public CommonModel CollectMgntModel { get => collectMgntModel; set { Set(ref collectMgntModel, value); } }

        private CommonModel modifyModel;
        public CommonModel ModifyModel { get => modifyModel; set { Set(ref modifyModel, value); } }

        private CommonModel lookNasCacheSourceFileModel;
        public CommonModel LookNasCacheSourceFileModel { get => lookNasCacheSourceFileModel; set { Set(ref lookNasCacheSourceFileModel, value); } }

        private CommonModel lookSourceFileModel;
        public CommonModel LookSourceFileModel { get => lookSourceFileModel; set { Set(ref lookSourceFileModel, value); } }

        private CommonModel convertMyAddModel;
        public CommonModel ConvertMyAddModel { get => convertMyAddModel; set { Set(ref convertMyAddModel, value); } }

        private CommonModel exportModel;
        public CommonModel ExportModel { get => exportModel; set { Set(ref exportModel, value); } }

        private CommonModel compositePanoramaModel;
        public CommonModel CompositePanoramaModel { get => compositePanoramaModel; set { Set(ref compositePanoramaModel, value); } }

        private CommonModel editPanoramaModel;
        public CommonModel EditPanoramaModel { get => editPanoramaModel; set { Set(ref editPanoramaModel, value); } }

        private CommonModel uploadToCloudModel;
        public CommonModel UploadToCloudModel { get => uploadToCloudModel; set { Set(ref uploadToCloudModel, value); } }

        private CommonModel deleteCloudModel;
        public CommonModel DeleteCloudModel { get => deleteCloudModel; set { Set(ref deleteCloudModel, value); } }

        private CommonModel moveToRecycleModel;
        public CommonModel MoveToRecycleModel { get => moveToRecycleModel; set { Set(ref moveToRecycleModel, value); } }

        private CommonModel deleteSourceFileModel;
        public CommonModel DeleteSourceFileModel { get => deleteSourceFileModel; set { Set(ref deleteSourceFileModel, value); } }

        /// <summary>
        /// The setter accepts any int with no range check, so
        /// callers must keep the rating within what the view can show.
        /// </summary>
        private int stars;
        /// <summary>
        /// Starts at 0, because no initial value is given.
        /// </summary>
        public int Stars { get => stars; set { Set(ref stars, value); } }

        private bool isShowOnlineFuncBtn;
        /// <summary>
        /// Starts false. Like IsShowMenu, it changes only through its setter.
        /// </summary>
        public bool IsShowOnlineFuncBtn { get => isShowOnlineFuncBtn; set { Set(ref isShowOnlineFuncBtn, value); } }

        private bool isShowMultipleMenu;
        /// <summary>
        /// Starts false as well. It is independent of IsShowMenu, so the two flags can hold any
        /// combination of values.
        /// </summary>
        public bool IsShowMultipleMenu { get => isShowMultipleMenu; set { Set(ref isShowMultipleMenu, value); } }

        /// <summary>
        /// The entries from here to the end match the single-entry group by name, with a Many
        /// suffix. They follow the same pattern: each starts null and is written through Set.
        /// </summary>
        private CommonModel downLoadManyModel;
        public CommonModel DownLoadManyModel { get => downLoadManyModel; set { Set(ref downLoadManyModel, value); } }

        private CommonModel loveManyModel;
        public CommonModel LoveManyModel { get => loveManyModel; set { Set(ref loveManyModel, value); } }

        private CommonModel compareManyModel;
        public CommonModel CompareManyModel { get => compareManyModel; set { Set(ref compareManyModel, value); } }

        private CommonModel collectManyModel;
        public CommonModel CollectManyModel { get => collectManyModel; set { Set(ref collectManyModel, value); } }

        private CommonModel editTagsManyModel;
        public CommonModel EditTagsManyModel { get => editTagsManyModel; set { Set(ref editTagsManyModel, value); } }

        private CommonModel editStyleManyModel;
        public CommonModel EditStyleManyModel { get => editStyleManyModel; set { Set(ref editStyleManyModel, value); } }

        private CommonModel editNameManyModel;
        public CommonModel EditNameManyModel { get => editNameManyModel; set { Set(ref editNameManyModel, value); } }

        private CommonModel editClassifyManyModel;
        public CommonModel EditClassifyManyModel { get => editClassifyManyModel; set { Set(ref editClassifyManyModel, value); } }

        private CommonModel uploadToCloudManyModel;
        public CommonModel UploadToCloudManyModel { get => uploadToCloudManyModel; set { Set(ref uploadToCloudManyModel, value); } }

        private CommonModel exportManyModel;
        public CommonModel ExportManyModel { get => exportManyModel; set { Set(ref exportManyModel, value); } }

        private CommonModel compressManyModel;
        public CommonModel CompressManyModel { get => compressManyModel; set { Set(ref compressManyModel, value); } }

        private CommonModel decompressManyModel;
        public CommonModel DecompressManyModel { get => decompressManyModel; set { Set(ref decompressManyModel, value); } }

        private CommonModel cleanFolderManyModel;
        public CommonModel CleanFolderManyModel { get => cleanFolderManyModel; set { Set(ref cleanFolderManyModel, value); } }

        private CommonModel deleteResManyModel;
        public CommonModel DeleteResManyModel { get => deleteResManyModel; set { Set(ref deleteResManyModel, value); } }

        private CommonModel mergeResManyModel;
        /// <summary>
        /// The last entry in the group. It behaves the same as the ones above it, starting null and
        /// changing only through its Set-based setter.
        /// </summary>
        public CommonModel MergeResManyModel { get => mergeResManyModel; set { Set(ref mergeResManyModel, value); } }
    }
}
