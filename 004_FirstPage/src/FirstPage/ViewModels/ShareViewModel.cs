using Caliburn.Micro;
using RalriLia.Shared.Model;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// Share dialog of the compared images: the share page's link and its code.
    /// </summary>
    public class ShareViewModel : Screen
    {
        public ShareViewModel(ComparShareResult result)
        {
            Result = result;
        }

        public ComparShareResult Result { get; }

        public string WebUrl => Result?.web_url;

        public string Code => Result?.lyk_code;
    }
}
