using System.Windows;

namespace KuWService
{
    /// <summary>
    /// 消息框的内容与样式
    /// </summary>
    public class MessageBoxModel
    {
        public string Message { get; set; }

        public MessageBoxImage Image { get; set; }

        public static MessageBoxModel Warning(string message) => new MessageBoxModel { Message = message, Image = MessageBoxImage.Warning };
    }

    public static class MessageBoxHelper
    {
        public static MessageBoxResult MessageBox2(MessageBoxModel model)
        {
            return MessageBox.Show(model.Message, "提示", MessageBoxButton.OK, model.Image);
        }
    }
}
