using System.IO;
using System.Text;
using Xunit;

namespace PortableStorage.Tests
{
    public class SyncStreamTests
    {
        [Fact]
        public void TwoWrappersOverOneStreamKeepTheirOwnPositions()
        {
            var inner = new MemoryStream(Encoding.ASCII.GetBytes("0123456789"));
            var first = new SyncStream(inner);
            var second = new SyncStream(inner);
            var buffer = new byte[3];

            first.Read(buffer, 0, 3);
            Assert.Equal("012", Encoding.ASCII.GetString(buffer));
            second.Seek(-2, SeekOrigin.End);
            second.Write(Encoding.ASCII.GetBytes("ab"), 0, 2);
            first.Read(buffer, 0, 3);

            Assert.Equal("345", Encoding.ASCII.GetString(buffer));
            Assert.Equal(6, first.Position);
            Assert.Equal(10, second.Position);
            Assert.Equal("01234567ab", Encoding.ASCII.GetString(inner.ToArray()));
        }
    }
}
