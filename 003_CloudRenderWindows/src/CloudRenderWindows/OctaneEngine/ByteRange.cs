/*
 * Holds an immutable pair of long offsets, a start and an end, set once by the constructor.
 */
namespace CloudRenderWindows.OctaneEngine
{
    internal readonly struct ByteRange
    {
        private readonly long start;
        private readonly long end;

        public long Start
        {
            get => start;
        }

        public long End
        {
            get => end;
        }

        public ByteRange(long start, long end)
        {
            this.start = start;
            this.end = end;
        }
    }
}
