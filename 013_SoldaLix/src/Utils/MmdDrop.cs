using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

namespace SoldaLix.Utils
{
    /// <summary>
    /// MMD control method
    /// </summary>
    public class MmdDrop
    {
        /// <summary>
        /// Structure that specifies information related to drag-and-drop file
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential)]
        private struct DropFilesHeader
        {
            /// <summary>
            /// Offset of the file list from the start of this structure.
            /// </summary>
            public UInt32 FilesOffset;

            /// <summary>
            /// X coordinate of the drop point.
            /// </summary>
            public int PointX;

            /// <summary>
            /// Y coordinate of the drop point.
            /// </summary>
            public int PointY;

            /// <summary>
            /// TRUE if the drop point is in the non-client area
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.Bool)]
            public bool NonClientArea;

            /// <summary>
            /// TRUE if the file list holds wide characters
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.Bool)]
            public bool IsWideChars;
        }

        [DllImport("user32", EntryPoint = "PostMessage")]
        [SuppressUnmanagedCodeSecurity]
        private static extern bool PostMessage(
            IntPtr hWnd,
            UInt32 Msg,
            IntPtr wParam,
            IntPtr lParam);

        /// <summary>
        /// Drag&drop file from host
        /// </summary>
        /// <param name="hWnd">Destination window handle</param>
        /// <param name="files">Files to drop</param>
        public static void DropFile(IntPtr hWnd, params MmdDropFile[] files)
        {
            // The list is UTF-16; each path ends with a null character and one more null ends the
            // list. For the two paths "a" and "b" this is a\0b\0\0, which is 10 bytes.
            byte[] mmdDrop = Encoding.Unicode.GetBytes(
                string.Join(
                    "\0",
                    files.Select(file => file.FullName).ToArray()) + "\0\0");

            // ToArray creates every pipe server before the message is posted, so each pipe name
            // already exists when the target window opens its path.
            var ut = files.Where(file => file.IsPipe).Select(
                    file => new
                    {
                        Pipe = new NamedPipeServerStream(
                            file.FileName,
                            PipeDirection.Out,
                            1,
                            PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous),
                        File = file
                    }).ToArray();

            int size = Marshal.SizeOf(typeof(DropFilesHeader));
            // One block holds the header with the path list right after it, so FilesOffset equals
            // the header size.
            IntPtr mmdDropFile = Marshal.AllocHGlobal(size + mmdDrop.Length);
            DropFilesHeader mmdDropFileStruct = new DropFilesHeader()
            {
                FilesOffset   = (uint)size,
                PointX        = 0,
                PointY        = 0,
                NonClientArea = false,
                IsWideChars   = true
            };
            Marshal.StructureToPtr(mmdDropFileStruct, mmdDropFile, true);
            Marshal.Copy(mmdDrop, 0, mmdDropFile + (int)mmdDropFileStruct.FilesOffset, mmdDrop.Length);
            // Posting returns at once. The pipes below are served only after the target window
            // reads the list.
            PostMessage(hWnd, 0x233, mmdDropFile, IntPtr.Zero);

            // Pipes are served one at a time in list order. Each pass waits until its pipe is
            // either written or cancelled.
            foreach (var mmd in ut)
            {
                using (var completed = new ManualResetEvent(false))
                {
                    bool mmdDropChanged = false;
                    mmd.Pipe.BeginWaitForConnection(result =>
                    {
                        // If the timeout has already closed the pipe, ending the wait throws
                        // ObjectDisposedException and the callback does nothing further.
                        try
                        {
                            mmd.Pipe.EndWaitForConnection(result);
                            // This is set once a client has connected, so the timeout worker
                            // leaves the pipe alone from then on.
                            mmdDropChanged = true;
                            // Write errors are swallowed so the pipe and stream are still closed
                            // and the waiting thread is released.
                            try
                            {
                                // The stream must support Length. The buffer holds the whole
                                // stream, with a minimum of 1 so that an empty stream still gives
                                // a valid size.
                                mmd.File.Stream.CopyTo(mmd.Pipe, Math.Max(1, (int)mmd.File.Stream.Length));
                                mmd.Pipe.WaitForPipeDrain();
                            }
                            catch (IOException)
                            {
                            }
                            mmd.Pipe.Close();
                            mmd.File.Stream.Close();
                            completed.Set();
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }, null);

                    // -1, the constructor default, means waiting for a client with no time limit.
                    if (mmd.File.Timeout != -1)
                    {
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            Thread.Sleep(mmd.File.Timeout);
                            if (mmdDropChanged)
                            {
                                return;
                            }
                            // A client may have connected before the callback has run.
                            if (mmd.Pipe.IsConnected)
                            {
                                return;
                            }
                            //Cancel pipe
                            mmd.Pipe.Close();
                            mmd.File.Stream.Close();
                            completed.Set();
                        });
                    }

                    // This blocks the caller until this pipe is done. With no timeout, it waits
                    // until a client connects.
                    completed.WaitOne();
                }
            }
        }
    }
    /// <summary>
    /// Outside file reference base
    /// </summary>
    public class MmdDropFile
    {
        private string MmdDropFileName;
        private Stream MmdDropStream;
        private int MmdDropTimeout;

        /// <summary>
        /// File path when file is actually there
        /// Referring to the file name when it does not exist
        /// </summary>
        public string FileName
        {
            get { return MmdDropFileName; }
            private set { MmdDropFileName = value; }
        }

        /// <summary>
        /// Full name of file path, or full name of pipe "\\.\pipe\Path"
        /// </summary>
        public string FullName
        {
            get { return IsPipe ? @"\\.\pipe\" + FileName : FileName; }
        }

        /// <summary>
        /// Stream of transparency
        /// </summary>
        public Stream Stream
        {
            get { return MmdDropStream; }
            private set { MmdDropStream = value; }
        }

        /// <summary>
        /// Whether it is Stream
        /// </summary>
        public bool IsPipe
        {
            get { return Stream != null; }
        }

        /// <summary>
        /// Timeout [ms]
        /// </summary>
        public int Timeout
        {
            get { return MmdDropTimeout; }
            set { MmdDropTimeout = value; }
        }

        /// <summary>
        /// Specify full file path
        /// </summary>
        /// <param name="fileName"></param>
        public MmdDropFile(string fileName):this(fileName, null)
        {
        }

        /// <summary>
        /// Stream and file name combined when providing Stream
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="stream"></param>
        public MmdDropFile(string fileName, Stream stream)
        {
            // With a stream, only the file name part is kept because it becomes the pipe name, so
            // "C:\x\a.pmx" becomes "a.pmx".
            FileName        = stream == null ? fileName : Path.GetFileName(fileName);
            this.Stream     = stream;
            Timeout   = -1;
        }
    }
}
