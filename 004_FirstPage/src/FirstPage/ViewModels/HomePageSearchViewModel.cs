using Caliburn.Micro;
using FirstPage.ViewModels.Start;
using PelneZa;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// The home page's search part; opens the picture search.
    /// </summary>
    public class HomePageSearchViewModel : Screen
    {
        public void Handle(MainViewModel main)
        {
            Parent = main;
        }

        /// <summary>
        /// Opens the picture search with its page, type and source flags set; an empty path leaves
        /// the picture unset.
        /// </summary>
        public void ShowImageSearch(bool isHome, DataType type, string picturePath, bool isOnline, bool isLocal)
        {
            var vm = new ImageSearchViewModel
            {
                IsOnline = isOnline,
                IsLocal = isLocal,
                IsModel = type == DataType.Model,
                IsSu = type == DataType.Su,
                IsImg = type == DataType.Img,
            };
            // IsHome last: its setter reads IsOnline to pick the page.
            vm.IsHome = isHome;
            if (!string.IsNullOrEmpty(picturePath))
                vm.SearchPicturePath = picturePath;
            AppPublic.WindowManager.ShowWindowAsync(vm, null, null);
        }
    }
}
