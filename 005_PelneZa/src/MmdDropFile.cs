/*
 * Describes one file to drop: either a plain path, or a name plus a stream whose content is served
 * through a named pipe of that name.
 */
using System.IO.Pipes;
using System.IO;

namespace PelneZa
{
    public class MmdDropFile
    {
        private string _fileName;
        private Stream _ps;
        private int _timeout;

        public string FileName
        {
            get => _fileName;
            private set => _fileName = value;
        }

        /// <summary>
        /// With a stream, "data.pmx" becomes \\.\pipe\data.pmx, the path the receiving window
        /// opens.
        /// </summary>
        public string FullName => IsPipe ? @"\\.\pipe\" + _fileName : _fileName;

        public Stream Stream
        {
            get => _ps;
            private set => _ps = value;
        }

        public bool IsPipe => _ps != null;

        /// <summary>
        /// The time in milliseconds that the pipe server waits for a client; zero or less means no
        /// limit.
        /// </summary>
        public int Timeout
        {
            get => _timeout;
            set => _timeout = value;
        }

        public MmdDropFile(string fileName)
        {
            FileName = fileName;
        }

        public MmdDropFile(string fileName, Stream stream)
        {
            FileName = fileName;
            Stream = stream;
        }
    }
}
