using System;
using CloudRenderWindows.Enum;
using CloudRenderWindows.ViewModels;
using Xunit;

namespace CloudRenderWindows.Tests
{
    public class Render3xStatusTests
    {
        [Fact]
        public void ChargedFinishedTaskShowsBeingCompleteWithinFifteenMinutesAndTransformErrorAfter()
        {
            var now = new DateTime(2026, 1, 1, 10, 16, 0);
            var vm = Render3xViewModel.Instance;

            int fresh = vm.SetShowStatus((int)Render3xStatus.ProduceSuccess, (int)Render3xFee.Charged, 9901, 0, now.AddMinutes(-15), now);
            int late = vm.SetShowStatus((int)Render3xStatus.ProduceSuccess, (int)Render3xFee.Charged, 9901, 0, now.AddMinutes(-16), now);

            Assert.Equal((int)Render3xStatus.BeingComplete, fresh);
            Assert.Equal((int)Render3xStatus.TransformError, late);
        }
    }
}
