/*
 * A Caliburn.Micro screen that lists history images for binding, tracks the one the user selected,
 * and closes with a true or false result.
 */
using Caliburn.Micro;
using Panorama.Models;
using System.Collections.ObjectModel;

namespace Panorama.ViewModels
{
    public class QRCodeHistoryViewModel : Screen
    {
        private ObservableCollection<HistoryImg> _QRCodeCollections;
        public ObservableCollection<HistoryImg> QRCodeCollections
        {
            get => _QRCodeCollections;
            set => Set(ref _QRCodeCollections, value);
        }

        private HistoryImg _Selected;
        public HistoryImg Selected
        {
            get => _Selected;
            set => Set(ref _Selected, value);
        }
        public QRCodeHistoryViewModel()
        {
            // Starts empty, so bindings get an empty list, never null.
            _QRCodeCollections = new ObservableCollection<HistoryImg>();
        }

        /// <summary>
        /// The flag becomes the dialog result: Cancel gives false, Confirm gives true.
        /// </summary>
        public void Cancel()=> TryCloseAsync(false);
        public void Confirm() => TryCloseAsync(true);
    }
}
