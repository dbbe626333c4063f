using PelneZa.Models.Api;
using System.Windows.Media;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 动态下的一条评论及评论人的头像
    /// </summary>
    public class cIComment
    {
        public CommentData Data { get; }

        public ImageSource Image { get; }

        public cIComment(CommentData data, ImageSource img)
        {
            Data = data;
            Image = img;
        }
    }
}
