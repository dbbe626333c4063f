using System.Collections.Generic;
using LocalManagement.Models;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace LocalManagement.Tests
{
    public class ThingInfoMaxInfoTests
    {
        [Fact]
        public void MaxRendererLabelJoinsEachRenderersVersionsNewestFirstAndDropsUnknownIds()
        {
            GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
            GlobalCache.SetRendererTypeList(DataType.MAX, new List<RendererNode>
            {
                new RendererNode(DataType.MAX) { Id = 3, Name = "VRay", SimpleName = "VR" },
                new RendererNode(DataType.MAX) { Id = 5, Name = "Corona", SimpleName = "CR" },
            });

            var label = ThingInfo.GetMaxInfo(new List<RendererPath>
            {
                new RendererPath { RendererId = "3", MaxVersions = "2018,2020" },
                new RendererPath { RendererId = "3", MaxVersions = "2020" },
                new RendererPath { RendererId = "9", MaxVersions = "2016" },
                new RendererPath { RendererId = "x", MaxVersions = "2016" },
            }, DataType.MAX);

            Assert.Equal("VR:V2020,2018", label);
        }

        [Fact]
        public void StatusWriteKeepsLocalItemsSourceFile()
        {
            var thing = new ThingInfo { IsOnline = false, IsHaveSourceFile = true };

            thing.Status = 0;

            Assert.True(thing.IsLocalResAndHaveSourceFile());
        }
    }
}
