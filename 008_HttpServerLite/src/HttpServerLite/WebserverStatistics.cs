using System.Threading;

namespace HttpServerLite
{
    /// <summary>
    /// Webserver statistics.
    /// </summary>
    public class WebserverStatistics
    {
        private long _RequestCount = 0;
        private long _ReceivedPayloadBytes = 0;
        private long _SentPayloadBytes = 0;

        public long RequestCount { get { return Interlocked.Read(ref _RequestCount); } }

        public long ReceivedPayloadBytes { get { return Interlocked.Read(ref _ReceivedPayloadBytes); } }

        public long SentPayloadBytes { get { return Interlocked.Read(ref _SentPayloadBytes); } }

        internal void IncrementRequestCounter()
        {
            Interlocked.Increment(ref _RequestCount);
        }

        internal void IncrementReceivedPayloadBytes(long len)
        {
            Interlocked.Add(ref _ReceivedPayloadBytes, len);
        }

        internal void IncrementSentPayloadBytes(long len)
        {
            Interlocked.Add(ref _SentPayloadBytes, len);
        }
    }
}
