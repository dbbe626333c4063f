using Caliburn.Micro;
using PelneZa;

namespace SyviLix.ViewModels
{
    /// <summary>
    /// A pushed marketing activity, shown by the marketing service.
    /// </summary>
    public class MarketingEditViewModel : Screen
    {
        public MarketingEditViewModel(Activity activity)
        {
            Activity = activity;
            DisplayName = activity.Title;
        }

        public Activity Activity { get; }
    }
}
