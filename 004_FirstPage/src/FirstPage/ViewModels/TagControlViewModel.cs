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

        private PelneZa.RelayCommand _removeCmd;
        /// <summary>
        /// Removes a tag (the parameter) from the resource: the panel saves the remaining tags on the
        /// server (RemoveTag, which checks the user may edit the resource and only then takes the tag
        /// off its list); once it has, the tag is dropped from the detail (DeleteResTag) and the dialog.
        /// </summary>
        public PelneZa.RelayCommand RemoveCmd => _removeCmd ?? (_removeCmd = new PelneZa.RelayCommand(o =>
        {
            if (!(o is string tag) || !(DetailPageView is DetailDownloadViewModel panel))
                return;
            panel.RemoveTag(tag);
            if (panel.TagLst?.Contains(tag) != false)
                return;
            panel.DeleteResTag(tag);
            Tags.Remove(tag);
        }));
    }
}
