using PelneZa.Models.Api;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelneZa.Controls
{
    public partial class RichContentBlock
    {
        public static readonly DependencyProperty RichContentProperty;
        public static readonly DependencyProperty ImageSourceProperty;
        public static readonly DependencyProperty ImageLimitProperty;
        public static readonly RoutedEvent PicturesClickEvent;
        public static readonly RoutedEvent MoreClickEvent;

        /// <summary>
        /// 一行文字的高度
        /// </summary>
        private const double lineHegiht = 20;

        /// <summary>
        /// 表情：名称 → 表情（由 <see cref="SetEmojis"/> 填入）
        /// </summary>
        private static Dictionary<string, Emoji> emojiDict = new Dictionary<string, Emoji>();

        /// <summary>
        /// 设置可用的表情（如 StaticResourceApi.GetEmojis 的结果）
        /// </summary>
        public static void SetEmojis(IEnumerable<Emoji> emojis)
        {
            var dict = new Dictionary<string, Emoji>();
            foreach (var emoji in emojis ?? new Emoji[0])
                if (!string.IsNullOrEmpty(emoji.Name))
                    dict[emoji.Name] = emoji;
            emojiDict = dict;
        }

        private bool _showMoreButtonVisble;

        /// <summary>
        /// 内容超过两行时显示“更多”按钮
        /// </summary>
        public bool ShowMoreButtonVisble
        {
            get => _showMoreButtonVisble;
            set => _showMoreButtonVisble = value;
        }
    }

    /// <summary>
    /// 富文本中的表情图片（有高清图时两者皆可用）
    /// </summary>
    public class RichContentBlockImage : Image
    {
        public ImageSource ImageSource
        {
            get => Source;
            set => Source = value;
        }

        public ImageSource ImageSourceDouble { get; set; }
    }
}
