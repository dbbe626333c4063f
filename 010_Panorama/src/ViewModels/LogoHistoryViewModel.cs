/*
 * Backs a dialog that lists history images and tracks the user's pick. Confirm and Cancel close it
 * with a true or false dialog result, which tells the caller whether to use Selected.
 */
using Caliburn.Micro;
using Panorama.Models;
using System.Collections.ObjectModel;

namespace Panorama.ViewModels {
    public class LogoHistoryViewModel : Screen {

        private ObservableCollection<HistoryImg> _LogoCollections;
        public ObservableCollection<HistoryImg> LogoCollections {
            get => _LogoCollections;
            set {
                Set(ref _LogoCollections, value);
            }
        }

        private HistoryImg _Selected;
        public HistoryImg Selected {
            get => _Selected;
            set => Set(ref _Selected, value);
        }

        public LogoHistoryViewModel() {
            // Starts with an empty collection, so bindings never see null before the caller fills
            // it.
            _LogoCollections = new ObservableCollection<HistoryImg>();

            DisplayName = "历史收藏";
        }

        public void Cancel() {
            TryCloseAsync(false);
        }

        public void Confirm() {
            TryCloseAsync(true);
        }
    }
}
