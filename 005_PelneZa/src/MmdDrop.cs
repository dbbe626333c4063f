/*
 * Imitates dropping files onto a window by posting WM_DROPFILES, with wParam pointing to a global
 * memory block. The block holds a DROPFILES header followed by a double-null-terminated UTF-16
 * path list. Files that carry a stream are offered as named pipes. A pipe server is created for
 * each one before the post. After a successful post, each server waits asynchronously for the
 * receiving process to open the pipe, then copies the stream into it. A thread-pool item per pipe
 * disposes the server if no client connects within that file's Timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace PelneZa
{
    public class MmdDrop
    {
        /// <summary>
        /// Mirrors the shell DROPFILES layout: offset to the file list, drop point, non-client flag
        /// and wide-character flag; Sequential keeps this field order for StructureToPtr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DropFilesHeader
        {
            public uint PFilesOffset;
            public int PointX;
            public int PointY;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsNonClient;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsWide;
        }

        [DllImport("user32", EntryPoint = "PostMessage")]
        [SuppressUnmanagedCodeSecurity]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static void DropFile(IntPtr hWnd, params MmdDropFile[] files)
        {
            // Each name ends with a null and the list with one more; for "a" and "b" this gives
            // "a\0b\0\0".
            var output = string.Concat(files.Select(x => x.FullName + '\0')) + '\0';
            var outputBytes = Encoding.Unicode.GetBytes(output);

            // The servers are created before the post so that each pipe path exists when the
            // target window tries to open it.
            var pipeSteams = files.Where(x => x.IsPipe)
                                .Select(x => new
                                {
                                    server = new NamedPipeServerStream(x.FileName),
                                    x
                                })
                                .ToList();

            //write
            var headerSize = Marshal.SizeOf(typeof(DropFilesHeader));
            // One block holds the header and then the names, and PFilesOffset = headerSize tells
            // the receiver where the names start.
            var ptr = Marshal.AllocHGlobal(headerSize + outputBytes.Length);
            var filesPtr = new IntPtr(ptr.ToInt64() + headerSize);
            var posted = false;
            try
            {
                DropFilesHeader _struct;
                _struct.IsNonClient = false;
                // Set because the names were encoded with Encoding.Unicode, i.e. UTF-16.
                _struct.IsWide = true;
                _struct.PointX = 0;
                _struct.PointY = 0;
                _struct.PFilesOffset = (uint)headerSize;

                Marshal.StructureToPtr(_struct, ptr, false);
                Marshal.Copy(outputBytes, 0, filesPtr, outputBytes.Length);

                //发送数据 (WM_DROPFILES)
                var res = PostMessage(hWnd, 0x0233, ptr, IntPtr.Zero);
                posted = res;

                // On failure the pipe servers are closed, and the finally block frees the memory
                // before the exception leaves.
                if (!res)
                {
                    foreach (var item in pipeSteams) item.server.Dispose();
                    throw new Exception("发送文件失败, GetLastError: " +
                                        Marshal.GetLastWin32Error());
                }

                foreach (var item in pipeSteams)
                {
                    // Both the connection callback and the timeout item below share this event and
                    // flag.
                    var connectedEvent = new ManualResetEvent(false);
                    var isStopping = false;

                    item.server.BeginWaitForConnection(ar =>
                    {
                        try
                        {
                            if (isStopping) return;
                            item.server.EndWaitForConnection(ar);
                            connectedEvent.Set();
                            using (item.server)
                            {
                                item.x.Stream.CopyTo(item.server);
                                // Blocks until the client has read everything written, so that the
                                // using block does not close the pipe under it.
                                item.server.WaitForPipeDrain();
                            }
                        }
                        catch (IOException)
                        {
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }, null);

                    ThreadPool.QueueUserWorkItem(a =>
                    {
                        // Timeout is in milliseconds, and zero or less waits forever; with 5000, a
                        // client that has not connected after five seconds falls through to the
                        // dispose.
                        if (connectedEvent.WaitOne(item.x.Timeout > 0 ? item.x.Timeout : Timeout.Infinite)) return;
                        // The flag is set first, so the callback, which runs once the server is
                        // disposed, returns early instead of copying.
                        isStopping = true;
                        item.server.Dispose();
                    });
                }
            }
            finally
            {
                // Frees the block only when it was not posted; after a successful post the
                // target window owns it.
                if (!posted) Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
