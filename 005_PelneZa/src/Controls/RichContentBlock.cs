/*
 * Renders a text string as a rich block in which bracketed emoji names become inline images, and
 * reports clicks on a picture list. ParseContent splits the text into tagged pieces.
 * OnApplyTemplate turns those pieces into a FlowDocument for the template's RichTextBox and keeps
 * the same list for the picture-click handler. CreateEmojiImage builds each inline image from the
 * emoji's resource file. Both routed events tunnel, and the picture click carries the parsed image
 * codes along with the clicked item's content.
 */
using PelneZa.Models.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace PelneZa.Controls
{
    [TemplatePart(Name = "Part_RichTextBlock", Type = typeof(RichTextBox))]
    [TemplatePart(Name = "Part_ImageView", Type = typeof(ListView))]
    public partial class RichContentBlock : Control
    {
        /// <summary>
        /// 图片点击事件
        /// </summary>
        public event RoutedEventHandler PicturesClick
        {
            add { AddHandler(PicturesClickEvent, value); }
            remove { RemoveHandler(PicturesClickEvent, value); }
        }
        /// <summary>
        /// 点击更多按钮
        /// </summary>
        public event RoutedEventHandler MoreClick
        {
            add { AddHandler(MoreClickEvent, value); }
            remove { RemoveHandler(MoreClickEvent, value); }
        }

        /// <summary>
        /// 富文本内容
        /// </summary>
        public string RichContent
        {
            get { return (string)GetValue(RichContentProperty); }
            set { SetValue(RichContentProperty, value); }
        }

        /// <summary>
        /// 图片列表
        /// </summary>
        public IEnumerable<string> ImageSource
        {
            get { return (IEnumerable<string>)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// 图片上限
        /// </summary>
        public int ImageLimit
        {
            get { return (int)GetValue(ImageLimitProperty); }
            set { SetValue(ImageLimitProperty, value); }
        }

        private readonly RelayCommand viewImageCommand;

        /// <summary>
        /// 显示图片命令
        /// </summary>
        public RelayCommand ViewImageCommand { get => viewImageCommand; }

        static RichContentBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichContentBlock), new FrameworkPropertyMetadata(typeof(RichContentBlock)));
            // RichContent defaults to an empty string, ImageSource to null and ImageLimit to 0; of
            // the three, only ImageLimit has a change callback.
            RichContentProperty = DependencyProperty.Register(nameof(RichContent), typeof(string), typeof(RichContentBlock), new PropertyMetadata(string.Empty));
            ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(IEnumerable<string>), typeof(RichContentBlock), new PropertyMetadata(null));
            ImageLimitProperty = DependencyProperty.Register(nameof(ImageLimit), typeof(int), typeof(RichContentBlock), new PropertyMetadata(0, OnImageLimitChange));
            // Both events use Tunnel routing, so handlers on ancestor elements receive them before
            // handlers on this control.
            PicturesClickEvent = EventManager.RegisterRoutedEvent(nameof(PicturesClick), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(RichContentBlock));
            MoreClickEvent = EventManager.RegisterRoutedEvent(nameof(MoreClick), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(RichContentBlock));
        }

        /// <summary>
        /// Reacts to an ImageLimit change by writing RichContent back with the value it already
        /// holds, read through the dependency property.
        /// </summary>
        private static void OnImageLimitChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichContentBlock block = d as RichContentBlock;
            block.RichContent = (string)d.GetValue(RichContentProperty);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var flowDocument = new FlowDocument();
            // The span collects every inline and is wrapped in a Paragraph only after all pieces
            // are added.
            var p = new Span();

            var blocks = ParseContent(RichContent);
            foreach (var item in blocks)
            {
                if (item.Item1 == ContentType.ImageContent)
                {
                    // An image piece becomes an inline only if its code parses as an integer,
                    // because CreateEmojiImage looks the emoji up by number; a piece that fails to
                    // parse is skipped and leaves nothing in the document.
                    if (int.TryParse(item.Item2, out int code))
                    {
                        // Emoji and text runs gather into the single span, keeping their original
                        // order.
                        var iml = new InlineUIContainer(CreateEmojiImage(item.Item2) as UIElement);
                        p.Inlines.Add(iml);
                    }
                }
                else
                {
                    p.Inlines.Add(new Run(item.Item2));
                }
            }
            // An empty paragraph precedes the content paragraph.
            flowDocument.Blocks.Add(new Paragraph());
            flowDocument.Blocks.Add(new Paragraph(p));
            // Each template part is looked up by name and is optional: if the template has no part
            // of that name, the matching setup is skipped.
            var richTextBlock = (RichTextBox)GetTemplateChild("Part_RichTextBlock");
            if (richTextBlock != null)
            {
                richTextBlock.Document = flowDocument;
                // ExtentHeight is read on Loaded, after layout has measured the document; the more
                // button is shown when the content is taller than twice lineHegiht.
                richTextBlock.Loaded += (_, __) =>
                {
                    ShowMoreButtonVisble = (richTextBlock.ExtentHeight > lineHegiht * 2);
                };
            }
            var listImg = (ListView)GetTemplateChild("Part_ImageView");
            if (listImg != null)
            {
                // Every preview mouse-down on the list is marked handled, and the left-button
                // preview handler then sets Handled back to false.
                listImg.PreviewMouseDown += (_, __) => __.Handled = true;
                listImg.PreviewMouseLeftButtonDown += (_, __) => __.Handled = false; ;
                listImg.PreviewMouseLeftButtonUp += (_, __) =>
                {
                    // This fires when a picture in the list is clicked. It carries every emoji
                    // code found in the content, in order, and the clicked picture.
                    var clicked = __.OriginalSource is DependencyObject src ? ItemsControl.ContainerFromElement(listImg, src) as ListViewItem : null;
                    if (clicked == null) return;
                    RaiseEvent(new PicturesClickEventArgs() { RoutedEvent = PicturesClickEvent, Images = blocks.Where(s => s.Item1 == ContentType.ImageContent).Select(s => s.Item2).ToList(), Image = clicked.Content as string });
                };
            }
        }

        /// <summary>
        /// Splits on any of the six bracket characters, which need not match, so "Hi[smile]!" and
        /// "Hi(smile]!" both give "Hi", "smile" and "!". A piece that is a key of emojiDict becomes
        /// an image entry holding that emoji's Code, and any other piece is kept as text. Adjacent
        /// brackets yield empty pieces, which go through the same lookup.
        /// </summary>
        private List<Tuple<ContentType, string>> ParseContent(string s)
        {
            var contents = new List<Tuple<ContentType, string>>();
            var sr = s.Split(new char[] { '[', ']', '{', '}', '(', ')' });
            for (int i = 0; i < sr.Length; i++)
            {
                var t = sr[i];
                if (emojiDict.TryGetValue(t, out Emoji value))
                {
                    contents.Add(new Tuple<ContentType, string>(ContentType.ImageContent, value.Code));
                }
                else
                {
                    contents.Add(new Tuple<ContentType, string>(ContentType.TextContent, t));
                }
            }
            return contents;
        }

        /// <summary>
        /// Returns null when s does not parse as an integer. Otherwise it takes the first emoji
        /// whose Num equals that number and loads its Image file from the EmojiBiaoQing resource
        /// folder through a pack URI.
        /// </summary>
        private object CreateEmojiImage(string s)
        {
            RichContentBlockImage image = null;
            if (int.TryParse(s, out int code))
            {
                var emoji = emojiDict.Values.FirstOrDefault(e => e.Num == code);
                image = new RichContentBlockImage()
                {
                    ImageSource = new BitmapImage(new Uri($"pack://application:,,,/PelneZa;component/Resources/EmojiBiaoQing/{emoji.Image}"))
                };
                var store = emoji.ToStore();
                // The second image source, built from HImage, is set only when the emoji's store
                // form has a non-empty Key; otherwise ImageSourceDouble keeps its default.
                if (!string.IsNullOrEmpty(store.Key))
                {
                    image.ImageSourceDouble = new BitmapImage(new Uri($"pack://application:,,,/PelneZa;component/Resources/EmojiBiaoQing/{store.HImage}"));
                }
            }

            return image;
        }
    }

    /// <summary>
    /// Carries a picture click: Images lists the image codes from the parsed content, Image is the
    /// clicked item's Content as a string (null if the item holds another type), and ItemLink is
    /// not set by RichContentBlock.
    /// </summary>
    public class PicturesClickEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// 返回图片列表
        /// </summary>
        public List<string> Images { get; set; }
        /// <summary>
        /// 点击的图片
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// 被点击图片的链接
        /// </summary>
        public string ItemLink { get; set; }
    }
}
