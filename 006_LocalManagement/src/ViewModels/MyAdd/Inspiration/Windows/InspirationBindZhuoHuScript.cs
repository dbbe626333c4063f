/*
 * Keeps one view model and passes it, with each URL given to BindUrlCallback, to
 * InspirationBindZhuoHuQqViewModel.Show.
 */
namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    public class InspirationBindZhuoHuScript
    {
        /// <summary>
        /// Set once by the constructor and handed to every Show call.
        /// </summary>
        private readonly InspirationBindZhuoHuViewModel vm;

        public InspirationBindZhuoHuScript(InspirationBindZhuoHuViewModel vm)
        {
            this.vm = vm;
        }

        public void BindUrlCallback(string url)
        {
            InspirationBindZhuoHuQqViewModel.Show(vm, url);
        }
    }
}
