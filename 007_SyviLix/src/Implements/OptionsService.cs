using Newtonsoft.Json;
using PelneZa;
using PelneZa.Options.ViewModels;
using System;
using System.IO;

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
            var mapkeys = Config.ReadConfigInfo(nameof(OptionsSubject.Mapkeys))?.Value;
            var shortcutKeys = Config.ReadConfigInfo(nameof(OptionsSubject.ShortcutKeys))?.Value;
            Options = new OptionsSubject
            {
                Mapkeys = string.IsNullOrEmpty(mapkeys) ? new Mapkeys() : JsonConvert.DeserializeObject<Mapkeys>(mapkeys),
                ShortcutKeys = string.IsNullOrEmpty(shortcutKeys) ? new ShortcutKeyViewModel() : JsonConvert.DeserializeObject<ShortcutKeyViewModel>(shortcutKeys)
            };
        }

        public void SaveOptionsData()
        {
            Config?.SetValue(nameof(OptionsSubject.Mapkeys), JsonConvert.SerializeObject(Options?.Mapkeys));
            Config?.SetValue(nameof(OptionsSubject.ShortcutKeys), JsonConvert.SerializeObject(Options?.ShortcutKeys));
        }
    }
}
