using PelneZa;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Login check and tips for the home page, through the shared PelneZa tip service.
    /// </summary>
    public class UserService
    {
        public Task<bool> CheckLoginAsync() => GlobalInfo.Tip.EnsureLogin();

        public void ShowTips(string message, object owner) => GlobalInfo.Tip.ShowCenterTip(message, owner);
    }
}
