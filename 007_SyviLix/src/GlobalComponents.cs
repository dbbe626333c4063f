using System.Threading;

namespace SyviLix
{
    /// <summary>
    /// Program-wide parts the screens share.
    /// </summary>
    public static class GlobalComponents
    {
        /// <summary>
        /// Cancelled once the user has followed the media ad to its activity.
        /// </summary>
        public static CancellationTokenSource MediaAdvertisingTokenSource { get; } = new CancellationTokenSource();
    }
}
