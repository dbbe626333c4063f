using Newtonsoft.Json;
using PelneZa;
using PelneZa.Options.ViewModels;
using System;
using System.IO;
using System.Xml.Linq;

namespace SyviLix.Implements
{
    /// <summary>
    /// The client's options: read at start, saved at exit.
    /// </summary>
    public class OptionsService : IOptionsService
    {
        public OptionsSubject Options { get; set; }

        public XmlConfigUtil Config { get; set; }

        public void InitializationOptionsService()
        {
            Config = new XmlConfigUtil(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Options.xml"), "Options");
            // The shortcut keys are kept in Options.xml itself (ReadConfigInfo/SetValue read and write only the built-in settings).
            var shortcutKeys = Config.GetElement(nameof(OptionsSubject.ShortcutKeys))?.Value;
            Options = new OptionsSubject
            {
                ShortcutKeys = string.IsNullOrEmpty(shortcutKeys) ? new ShortcutKeyViewModel() : JsonConvert.DeserializeObject<ShortcutKeyViewModel>(shortcutKeys)
            };
        }

        public void SaveOptionsData()
        {
            Config?.SetElement(new XElement(nameof(OptionsSubject.ShortcutKeys), JsonConvert.SerializeObject(Options?.ShortcutKeys)));
        }
    }
}
