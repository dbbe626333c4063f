using Caliburn.Micro;
using PelneZa;

namespace SyviLix.Messages
{
    /// <summary>
    /// 处理卡片的操作请求：网页和用户主页在客户端的浏览器里打开
    /// </summary>
    public class InvokeHandler
    {
        public void HandleEvent(InvokeType type, object arg)
        {
            switch (type)
            {
                case InvokeType.OpenUser:
                case InvokeType.WebRun:
                    IoC.Get<IBrowserService>().Open(arg as string);
                    break;
            }
        }
    }
}
