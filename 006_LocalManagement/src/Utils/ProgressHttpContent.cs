/*
 * Wraps a stream as HTTP request content that copies it to the outgoing stream in fixed-size
 * chunks and reports percent progress through a callback, together with the batch total and this
 * item's index. The constructors store the stream, the expected length and the buffer size.
 * SerializeToStreamAsync first calls DoSerialize to rewind the stream on a repeat send, then
 * copies on a thread-pool task. The callback gets 0 before the first read, a whole-number percent
 * of at least 1 after each chunk, and 100 at end of stream.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
namespace LocalManagement.Utils
{
    /// <summary>
    /// 进度的HTTP内容
    /// </summary>
    public class ProgressHttpContent : HttpContent
    {
        /// <summary>
        /// 缓存大小
        /// </summary>
        private readonly int _bufferSize;

        /// <summary>
        /// 内容流
        /// </summary>
        private readonly Stream _content;

        /// <summary>
        /// 进度处理
        /// </summary>
        private readonly Action<double, int, int> _progressHandler;

        /// <summary>
        /// 丢弃了
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// 被使用过
        /// </summary>
        private bool _seekTried;

        /// <summary>
        /// 长度
        /// </summary>
        private long _length;

        /// <summary>
        /// 批量上传下标
        /// </summary>
        private readonly int _index;

        /// <summary>
        /// 上传数量
        /// </summary>
        private readonly int _total;

        ///  <summary>
        ///  构造父服务对象
        /// 
        ///  <param name="index">批量上传下标</param>
        ///  <param name="total">批量上传总数</param>
        /// <param name="content">内容流</param>
        /// <param name="length">长度</param>
        /// <param name="progressHandler">进度处理</param>
        ///  </summary>
        public ProgressHttpContent(int index, int total, Stream content, long length, Action<double, int, int>? progressHandler = null)
            : this(index, total, content, length, 4096, progressHandler)
        {
        }

        /// <summary>
        /// 构造父服务对象
        /// </summary>
        /// <param name="index">批量上传下标</param>
        /// <param name="total">批量上传总数</param>
        /// <param name="content">内容流</param>
        /// <param name="length">长度</param>
        /// <param name="bufferSize">缓冲大小，默认4096</param>
        /// <param name="progressHandler">进度处理</param>
        public ProgressHttpContent(int index, int total, Stream content, long length, int bufferSize, Action<double, int, int>? progressHandler = null)
        {
            // A null stream is rejected here, so the other members use _content without a null
            // check.
            _content = content
                       ?? throw new ArgumentNullException("content");

            // Zero or negative sizes are rejected because the copy buffer is allocated with this
            // length.
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }
            _index = index;
            _total = total;
            _bufferSize = bufferSize;
            _progressHandler = progressHandler;
            // This length is used only as the denominator for progress; the length reported for
            // the content comes from the stream itself in TryComputeLength.
            _length = length;
        }

        /// <summary>
        /// 丢弃
        /// </summary>
        /// <param name="disposing">丢弃</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapped stream is released only on managed disposal; the base class then
                // finishes its own cleanup.
                _content.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 序列化字节数据流
        /// </summary>
        /// <param name="stream">流</param>
        /// <param name="context">网络上下文</param>
        /// <returns>异步操作</returns>
        protected override Task SerializeToStreamAsync(Stream stream, TransportContext? context)
        {
            // Runs synchronously before the task starts, so a failed rewind throws from this call
            // instead of faulting the returned task.
            DoSerialize();
            return Task.Run(() =>
            {
                try
                {
                    var buffer = new byte[_bufferSize];
                    var index = 0;
                    if (_progressHandler is not null)
                    {
                        _progressHandler(0d, _total, _index);
                    }
                    Stream io;
                    io = _content;
                    try
                    {
                        while (!_disposed)
                        {
                            // The read blocks inside Task.Run; a result of 0 means end of stream
                            // and ends the loop after the final 100 report.
                            var size = io.Read(buffer, 0, buffer.Length);
                            if (size <= 0)
                            {
                                if (_progressHandler is not null)
                                {
                                    _progressHandler(100, _total, _index);
                                }
                                break;
                            }
                            index += size;
                            stream.Write(buffer, 0, size);
                            // With _length 10000 and 4096 bytes copied, 4096 / 10000 * 100 = 40.96
                            // rounds to 41; a first chunk under 0.5% rounds to 0 and is raised to
                            // 1 below.
                            var progress = Math.Round((double)index / _length * 100, 0);
                            if (progress < 1)
                            {
                                progress = 1;
                            }
                            if (_progressHandler is not null)
                            {
                                _progressHandler(progress, _total, _index);
                            }
                        }
                    }
                    finally
                    {
                        // The wrapped stream is disposed here whether the copy finishes or throws.
                        io.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // The error is written to the error output, and the returned task then
                    // faults with it.
                    Console.Error.WriteLine(ex);
                    throw;
                }
            });
        }

        /// <summary>
        /// 尝试计算长度
        /// </summary>
        /// <param name="length">长度</param>
        /// <returns>是否成功</returns>
        protected override bool TryComputeLength(out long length)
        {
            // Reports the stream's own Length so a Content-Length can be sent; a stream that
            // cannot report its length throws here.
            length = _content.Length;
            return true;
        }

        /// <summary>
        /// 做序列化
        /// </summary>
        private void DoSerialize()
        {
            // The first call only sets the flag; every later call, as when a handler resends the
            // request, must rewind to position 0 or throw.
            if (_seekTried)
            {
                if (_content.CanSeek)
                {
                    _content.Position = 0;
                }
                else
                {
                    throw new InvalidOperationException("Unable to seek at the beginning of content. This might be caused because an underlying handler is resending requests");
                }
            }

            _seekTried = true;
        }
    }
}
