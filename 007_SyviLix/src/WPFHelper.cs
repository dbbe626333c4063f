/*
 * Starts endless background threads that, every sleepSpan milliseconds, force a full garbage
 * collection and, in Cracker only, also trim the process working set. Each call starts another
 * thread, and as background threads they do not keep the process alive.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace SyviLix
{
    public class WPFHelper
    {
        /// <summary>
        /// 多线程触发程序休息清理
        /// </summary>
        public static void Cracker(int sleepSpan = 30)
        {
            new Thread((ThreadStart)delegate
            {
                while (true)
                {
                    try
                    {
                        // sleepSpan is in milliseconds, so the default of 30 runs the loop about
                        // 33 times a second.
                        Thread.Sleep(sleepSpan);
                        GC.Collect();
                        TrimWorkingSet();
                    }
                    catch
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);

        private static void TrimWorkingSet()
        {
            try
            {
                // Passing -1 for both sizes asks Windows to remove as many pages as it can from
                // the working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            }
            catch
            {
            }
        }

        public static void CrackerOnlyGC(int sleepSpan = 30)
        {
            new Thread((ThreadStart)delegate
            {
                while (true)
                {
                    try
                    {
                        Thread.Sleep(sleepSpan);
                        GC.Collect();
                    }
                    catch
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
