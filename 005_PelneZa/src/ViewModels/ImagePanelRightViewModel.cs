using PelneZa.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 图片右键面板：所选资源，以及从这里下载时使用的下载渠道与来源
    /// </summary>
    public class ImagePanelRightViewModel : NotifyBase
    {
        private bool _isOpen;

        public ObservableCollection<ResDto> Items { get; } = new ObservableCollection<ResDto>();

        public DownChannelEnum DownChannel { get; private set; }

        public DownSourceEnum DownSource { get; private set; }

        public bool IsOpen
        {
            get => _isOpen;
            set => Set(ref _isOpen, value);
        }

        /// <summary>
        /// 为这些资源打开面板，之后的下载走给定的渠道与来源
        /// </summary>
        public void ScaleImage(List<ResDto> res, DownChannelEnum channel, DownSourceEnum source)
        {
            Items.Clear();
            if (res != null)
                foreach (var item in res)
                    Items.Add(item);
            DownChannel = channel;
            DownSource = source;
            IsOpen = Items.Count > 0;
        }
    }
}
