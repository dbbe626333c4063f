using FirstPage.Model;
using FirstPage.ViewModels;
using PelneZa.Controls;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace FirstPage.Views
{
    /// <summary>
    /// DetailCommentView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailCommentView : UserControl
    {
        public DetailCommentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The wheel is raised again on lv so it can travel on to lv's ancestors.
        /// </summary>
        private void lv_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var message = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            message.RoutedEvent = UIElement.MouseWheelEvent;
            message.Source = sender;
            // MouseWheelEvent bubbles, so raising it on lv passes it up to lv's ancestors. Source
            // is set to the element that first received the wheel.
            lv.RaiseEvent(message);
        }

        /// <summary>
        /// Scrolling near the end of the list loads the next page.
        /// </summary>
        private void lv_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            (DataContext as DetailCommentViewModel)?.ScrollViewer_OnScrollChanged(sender, e);
        }

        /// <summary>
        /// Sends the typed text as a new comment (no pictures).
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DetailCommentViewModel)?.Comment(new SendContentEventArgs { TextContent = commentText.Text, Images = new List<string>() });
            commentText.Clear();
        }

        /// <summary>
        /// Likes the comment (or reply) of the clicked button, or takes the like back.
        /// </summary>
        private void Like_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DetailCommentViewModel)?.DetailCommentLike((sender as FrameworkElement)?.DataContext as CommentInfo);
        }

        /// <summary>
        /// Loads the next page of the comment's replies.
        /// </summary>
        private void AllReply_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DetailCommentViewModel)?.ShowAllReply((sender as FrameworkElement)?.DataContext as CommentInfo);
        }

        /// <summary>
        /// Sends the reply box's text (no pictures) as a reply to its comment.
        /// </summary>
        private void Reply_Click(object sender, RoutedEventArgs e)
        {
            var box = (TextBox)((FrameworkElement)sender).Tag;
            ((sender as FrameworkElement)?.DataContext as CommentInfo)?.ReplyComment(new SendContentEventArgs { TextContent = box.Text, Images = new List<string>() });
            box.Clear();
        }
    }
}
