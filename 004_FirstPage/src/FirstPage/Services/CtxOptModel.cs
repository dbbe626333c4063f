using PelneZa;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Login check and the current member's links for the home page navigation.
    /// </summary>
    public class CtxOptModel
    {
        public static CtxOptModel Instance { get; } = new CtxOptModel();

        public CtxMember Member { get; } = new CtxMember();

        public Task<bool> CheckLogin() => GlobalInfo.Tip.EnsureLogin();
    }

    public class CtxMember
    {
        /// <summary>
        /// Customer service page; a setting, empty unless the host sets it.
        /// </summary>
        public string QQWebsite { get; set; }
    }
}
