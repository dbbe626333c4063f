namespace SyviLix.ViewModels.ToastNotification
{
    /// <summary>
    /// How a toast added through NotificationManagement.Added is shown.
    /// </summary>
    public class NotificationConfiguration
    {
    }
}
