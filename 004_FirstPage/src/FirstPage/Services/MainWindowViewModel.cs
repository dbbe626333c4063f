namespace FirstPage.ViewModels
{
    /// <summary>
    /// Stand-in for the browser-hosting main window ("window.chrometab") the panorama page sends
    /// its address to. This client has no such window: Instance stays null and callers skip the
    /// script, as they are written to.
    /// </summary>
    public class MainWindowViewModel
    {
        public static MainWindowViewModel Instance { get; set; }

        /// <summary>
        /// Browser engine stand-in: runs no script.
        /// </summary>
        public void ExecuteScript(string script)
        {
        }
    }
}
