using System.IO;
using PelneZa.Models.Api;
using PelneZa.Options.ViewModels;
using Xunit;

namespace PelneZa.Tests
{
    public class OptionsPagesTests
    {
        [Fact]
        public void UpdatePageListsTheInstalledVersionWithItsNotes()
        {
            GlobalInfo.FrameworVersion = new FrameworkData { version_name = "5.2.1", update_info = "fix a\r\nfix b" };
            try
            {
                var version = Assert.Single(new UpdateViewModel().VersionCollections);
                Assert.True(version.Current);
                Assert.Equal("5.2.1", version.Version);
                Assert.Equal(new[] { "fix a", "fix b" }, version.Content);
            }
            finally
            {
                GlobalInfo.FrameworVersion = null;
            }
        }
    }
}
