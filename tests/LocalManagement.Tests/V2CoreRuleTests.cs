using LocalManagement.Enums;
using LocalManagement.Models;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    public class V2CoreRuleTests
    {
        [Fact]
        public void UploadedResourceWithoutLocalFileOffersOnlyTheCloudDownload()
        {
            var gone = new ThingInfo { IsHaveSourceFile = false, IsShowCloudIcon = true };
            var kept = new ThingInfo { IsHaveSourceFile = true, IsShowCloudIcon = true };
            var local = new ThingInfo { IsHaveSourceFile = true, IsShowCloudIcon = false };

            Assert.Equal(ResCloudStatus.FileNotExistButUploaded, gone.ResCloudStatus);
            Assert.Equal(ResCloudStatus.FileExistAndUploaded, kept.ResCloudStatus);
            Assert.Equal(ResCloudStatus.FileExistButNotUpload, local.ResCloudStatus);
        }

        [Fact]
        public void ExpandingANodeRunsItsExpandActionOnlyWhenTheUserExpandsIt()
        {
            var expanded = 0;
            var node = new TreeNode(DataType.MAX, "a", 1) { ExpandNodeAction = n => expanded++ };

            node.SetIsExpanded(true, false);
            Assert.True(node.IsExpanded);
            Assert.Equal(0, expanded);

            node.IsExpanded = false;
            node.IsExpanded = true;
            Assert.Equal(1, expanded);
        }
    }
}
