using FirstPage.Model;
using Xunit;

namespace FirstPage.Tests
{
    public class CommonModelTests
    {
        [Fact]
        public void SelectingByTheUserRunsTheSelectAction()
        {
            CommonModel picked = null;
            var model = new CommonModel { Name = "2018", SelectAction = m => picked = m };

            model.IsSelected = true;

            Assert.Same(model, picked);
        }

        [Fact]
        public void SetSelectedChangesTheStateWithoutRunningTheSelectAction()
        {
            int runs = 0;
            var model = new CommonModel { SelectAction = m => runs++ };

            model.SetSelected(true);
            model.IsSelected = false;

            Assert.Equal(1, runs);
            Assert.False(model.IsSelected);
        }
    }
}
