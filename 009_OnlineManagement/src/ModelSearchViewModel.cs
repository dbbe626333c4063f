using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace OnlineManagement
{
    /// <summary>
    /// Search bar of an online resource tab: the search text with its suggestions, and the
    /// picture search (the picture path, shown beside the box while a picture search is on).
    /// </summary>
    public class ModelSearchViewModel : Screen
    {
        private string strSearch = string.Empty;
        private ObservableCollection<string> searchInfoLst;
        private bool showImage;
        private bool visImageSearch;
        private string searchPicturePath = string.Empty;

        public string StrSearch
        {
            get => strSearch;
            set => Set(ref strSearch, value);
        }

        /// <summary>
        /// Suggestions for the search text; null until the box is first clicked.
        /// </summary>
        public ObservableCollection<string> SearchInfoLst
        {
            get => searchInfoLst;
            set => Set(ref searchInfoLst, value);
        }

        /// <summary>
        /// Shows the picture of a picture search.
        /// </summary>
        public bool ShowImage
        {
            get => showImage;
            set => Set(ref showImage, value);
        }

        /// <summary>
        /// A picture search is on.
        /// </summary>
        public bool VisImageSearch
        {
            get => visImageSearch;
            set => Set(ref visImageSearch, value);
        }

        public string SearchPicturePath
        {
            get => searchPicturePath;
            set => Set(ref searchPicturePath, value);
        }

        /// <summary>
        /// Drops the search text, the suggestions shown for it and the tab's filter choices.
        /// </summary>
        public void ClearFilterInfo()
        {
            StrSearch = string.Empty;
            SearchInfoLst = null;
            ClearFilters?.Invoke();
        }

        /// <summary>
        /// Clears the tab's filter popups; set by the tab (NewOnlineResViewModel).
        /// </summary>
        public System.Action ClearFilters { get; set; }

        /// <summary>
        /// Searches the tab's list for StrSearch; set by the tab.
        /// </summary>
        public System.Action Search { get; set; }

        /// <summary>
        /// Opens the client's picture search for the tab's type; set by the tab.
        /// </summary>
        public System.Action SearchImage { get; set; }
    }
}
