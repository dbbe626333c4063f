using System.Configuration;
using System.Xml.Linq;
using CloudRenderWindows.ViewModels;
using Xunit;

namespace CloudRenderWindows.Tests
{
    // RenderSettingViewModel's confirm handler cannot run under Mono (its state machine loads
    // Task3xInfo, which holds a PresentationCore bitmap), so this stores the setting the way that
    // handler does and follows the restart: what is on disk is read back and RenderSettingInfo
    // starts over.
    public class RenderSettingSaveTests
    {
        private static int SaveAndRestart(int fileType)
        {
            var type = typeof(RenderSettingInfo).Assembly.GetType("CloudRenderWindows.Properties.Settings");
            var settings = (ApplicationSettingsBase)type.GetProperty("Default").GetValue(null);
            settings["RenderSetting"] = new XElement("RenderSetting", new XAttribute("Render3xSaveDownloadFileType", fileType));
            settings.Save();
            settings.Reload();
            typeof(RenderSettingInfo).TypeInitializer.Invoke(null, null);
            return RenderSettingInfo.Render3xSaveDownloadFileType;
        }

        [Fact]
        public void Saved3xFormatIsTheOneAtStart()
        {
            Assert.Equal(2, SaveAndRestart(2));
            Assert.Equal(1, SaveAndRestart(1));
        }
    }
}
