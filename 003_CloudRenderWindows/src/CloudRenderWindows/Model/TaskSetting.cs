namespace CloudRenderWindows.Model
{
    /// <summary>
    /// Billing settings of a render task; billticket is empty while the task is unbilled.
    /// </summary>
    public class TaskSetting
    {
        private string _billticket;
        public string billticket { get { return _billticket; } set { _billticket = value; } }
    }
}
