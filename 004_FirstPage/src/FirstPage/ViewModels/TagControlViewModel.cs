using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// Tag dialog of a resource's download panel: the resource's tags, its owner, and the panel it
    /// was opened from.
    /// </summary>
    public class TagControlViewModel : Screen
    {
        public TagControlViewModel(int llid, List<string> tags, string owner)
        {
            LLID = llid;
            Owner = owner;
            Tags = new ObservableCollection<string>(tags ?? new List<string>());
        }

        public int LLID { get; }

        public string Owner { get; }

        public ObservableCollection<string> Tags { get; }

        public Screen DetailPageView { get; set; }
    }
}
