/*
 * Wraps an observable image collection and raises PropertyChanged when the collection reference
 * itself is replaced, so bindings switch to the new list; additions and removals inside the list
 * are reported by ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MImageWaterfallView.Models
{
    public class MImageModelList : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<MImageModel> _imageList;

        public ObservableCollection<MImageModel> MImageList
        {
            get { return this._imageList; }
            set
            {
                // This is a reference comparison, so assigning the same collection again raises no
                // event.
                if (this._imageList != value)
                {
                    this._imageList = value;
                    this.NotifyPropertyChanged("MImageList");
                }
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, so raising is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
