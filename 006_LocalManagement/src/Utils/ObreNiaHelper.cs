// Stand-in for the advert service behind the "little helper" image: it shows no advert and a
// click opens nothing.
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 小助手广告图
    /// </summary>
    public class ObreNiaHelper
    {
        /// <summary>
        /// 加载广告图（stand-in: no advert, the image stays as it is）
        /// </summary>
        public Task LoadAdvertImage(Image image)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// 点击广告图（stand-in: nothing to open）
        /// </summary>
        public void ClickAdvertImage(MouseButtonEventArgs e)
        {
        }
    }
}
