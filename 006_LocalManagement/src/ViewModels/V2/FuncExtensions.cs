using System;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2
{
    /// <summary>
    /// Waiting helpers for the V2 view models.
    /// </summary>
    public static class FuncExtensions
    {
        /// <summary>
        /// Waits until the condition holds, checking it every <paramref name="interval"/> ms, at
        /// most <paramref name="maxTimes"/> times.
        /// </summary>
        public static async Task WaitUntil(this Func<bool> condition, int interval, int maxTimes)
        {
            for (var i = 0; i < maxTimes && !condition(); i++)
            {
                await Task.Delay(interval);
            }
        }
    }
}
