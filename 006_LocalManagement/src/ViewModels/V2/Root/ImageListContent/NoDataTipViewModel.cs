/*
 * Keeps two flags for an image list's no-data tip, choosing one by search type in ShowTip and
 * clearing both in HideTip. The ImageViewModel given at construction supplies the data type and
 * image search text, which the other methods use to open the add window, start a GlobalCache
 * picture search or open an online search page; both search methods return at once when that text
 * is null or empty.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    public class NoDataTipViewModel:ScreenEx
    {
        private readonly ImageViewModel _imageViewModel;
        public NoDataTipViewModel(ImageViewModel imageViewModel)
        {
            _imageViewModel = imageViewModel;
        }

        private ImageViewModel ImageViewModel => this._imageViewModel;

        /// <summary>
        /// Read from the image view model on each access, so the add and search calls use its
        /// current value.
        /// </summary>
        private DataType DataType=>this.ImageViewModel.DataType;

        private bool _IsNoData;
        public bool IsNoData
        {
            get => this._IsNoData;
            set => this.Set(ref _IsNoData,value);
        }

        private bool _IsSearchPicNoData;
        public bool IsSearchPicNoData
        {
            get => this._IsSearchPicNoData;
            set => this.Set(ref _IsSearchPicNoData,value);
        }

        public void HideTip()
        {
            this.IsNoData = false;
            this.IsSearchPicNoData = false;
        }

        /// <summary>
        /// Only one flag is set here; the other keeps its earlier value unless HideTip ran first.
        /// </summary>
        public void ShowTip(ListSearchType searchType)
        {
            if (searchType == ListSearchType.SearchImage)
            {
                this.IsSearchPicNoData = true;
            }
            else
            {
                this.IsNoData = true;
            }
        }

        public async void GoToAddLocalRes()
        {
            await AddMainViewModel.Show(this.DataType);
        }
        
        /// <summary>
        /// Opens the same window with the same argument as GoToAddLocalRes.
        /// </summary>
        public async void GoToAddOnlineRes()
        {
            await AddMainViewModel.Show(this.DataType);
        }

        public void ShowSearchImageWin()
        {
            string searchName = this.ImageViewModel.ListFilterInfo.SearchImage;
            if (searchName == "" || searchName == null)
            {
                return;
            }
            GlobalCache.SearchPicture(false, this.DataType, searchName);
        }

        /// <summary>
        /// 跳转到网址进行搜索截图
        /// </summary>
        public void GotoOnlineSearchImage()
        {
            string searchName = this.ImageViewModel.ListFilterInfo.SearchImage;
            if (searchName == "" || searchName == null)
            {
                return;
            }

            this.ImageViewModel.GotoOnlinePageSearchImage(searchName);
        }
    }
}
