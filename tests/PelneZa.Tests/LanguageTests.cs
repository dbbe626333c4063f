using System.ComponentModel;
using PelneZa;
using Xunit;

namespace PelneZa.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChangedLanguageMakesTheAskedOneCurrentAndRaisesIt()
        {
            var manager = LanguageManager.Instance;
            string raised = null;
            PropertyChangedEventHandler handler = (s, e) => raised = e.PropertyName;
            manager.PropertyChanged += handler;
            try
            {
                manager.ChangedLanguage(Language.English);
                Assert.Equal(Language.English, manager.Current.Type);
                Assert.Equal(nameof(LanguageManager.Current), raised);

                // The client's start sets Chinese, which the recharge pages read.
                manager.ChangedLanguage(Language.Chinese);
                Assert.Equal(Language.Chinese, manager.Current.Type);
            }
            finally
            {
                manager.PropertyChanged -= handler;
            }
        }
    }
}
