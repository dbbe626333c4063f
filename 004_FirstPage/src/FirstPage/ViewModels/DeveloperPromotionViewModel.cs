using Caliburn.Micro;
using PelneZa;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// The developer promotion page, opened from the home navigation.
    /// </summary>
    public class DeveloperPromotionViewModel : Screen
    {
        public static void Show()
        {
            GlobalInfo.WindowManager.ShowWindowAsync(new DeveloperPromotionViewModel(), null, null);
        }
    }
}
