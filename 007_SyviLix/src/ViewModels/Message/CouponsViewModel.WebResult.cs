namespace SyviLix.ViewModels.Message
{
    public partial class CouponsViewModel
    {
        /// <summary>
        /// Reply of the user API's coupon list: hasErr is false on success, and msg then carries the
        /// data.
        /// </summary>
        public class WebResult<T>
        {
            public bool hasErr { get; set; }
            public T msg { get; set; }
        }
    }
}
