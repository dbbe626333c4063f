using MImageWaterfallView.Tools;
using Xunit;

namespace MImageWaterfallView.Tests
{
    public class MBufferListTests
    {
        [Fact]
        public void PopupallAtLastGivesTheLastBufferedValue()
        {
            var buffer = new MBufferList<int>();
            buffer.AddBuffer(300);
            buffer.AddBuffer(320);
            Assert.Equal(320, buffer.PopupallAtLast());
        }

        [Fact]
        public void ValuesAddedAfterAPopComeWithTheNextPop()
        {
            var buffer = new MBufferList<int>();
            buffer.AddBuffer(300);
            buffer.PopupallAtLast();
            buffer.AddBuffer(340);
            Assert.Equal(new[] { 340 }, buffer.PopupallList());
        }
    }
}
