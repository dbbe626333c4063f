using Panorama.Tests;
using PelneZa;
using SyviLix.ViewModels.Message;
using SyviLix.ViewModels.Message.ContentModel;
using Xunit;

namespace SyviLix.Tests
{
    public class CardsTests
    {
        [Fact]
        public void ChatCardFindsTheSenderAmongTheEnterpriseMembers()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":[{\"user_id\":5,\"real_name\":\"A\"},{\"user_id\":7,\"real_name\":\"B\",\"user_img\":\"b.png\"}]}"))
            {
                ApiAddress.Main = server.Address + "/";
                var card = new SimpleContentCards(CardsType.ChatCards, "{\"id\":3,\"sender_id\":\"7\",\"extra\":{\"maxscript_tool\":1,\"msg_type\":13,\"resp_content\":\"done\"}}");
                Assert.Equal("/EnterpriseMem/GetEnterpriseMemAll", server.Path);
                Assert.Equal("B", card.Fromer.Name);
                Assert.Equal("b.png", card.Fromer.Avatar);
                Assert.Equal("done", card.FrontContent);
                Assert.Equal(3, card.Id);
            }
        }

        [Fact]
        public void RenderTaskCardTakesTheRunningTaskWithItsByteName()
        {
            var card = new RenderTaskCards("{\"extra\":{\"Task\":[{\"Type\":0,\"State\":0,\"Code\":0,\"TaskID\":42,\"Name\":[114,49]}]}}");
            Assert.Equal(42, card.TaskId);
            Assert.Equal("r1", card.TaskName);
        }

        [Fact]
        public void PaidDynamicsTitleReadsTheLanguageTable()
        {
            var title = new DynamicsTitle(CardsType.PayFor, "12");
            Assert.Equal("付费", title.Content);
            Assert.Equal("12 查看", title.ActionConten);
        }
    }
}
