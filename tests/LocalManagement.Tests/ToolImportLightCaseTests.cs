using System;
using System.Collections.Generic;
using System.IO;
using LocalManagement.Models;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    public class ToolImportLightCaseTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lightcase-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        [Fact]
        public void LightCaseSavedBySoldaLixFindsItsSceneFile()
        {
            // The folder as SoldaLix's SaveLightViewModel leaves it: the preview and the scene SaveMaxScenes wrote.
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "capture_20260101000000.png"), "");
            var scene = Path.Combine(_dir, "room.max");
            File.WriteAllText(scene, "");
            var json = "{\"DataType\":7,\"Name\":\"room\",\"ResPath\":" + Newtonsoft.Json.JsonConvert.ToString(_dir) + "}";

            // MainViewModel.GetUrl's first steps (the class itself has a WPF field, so Mono cannot load it).
            var info = PelneZa.JsonHelper.JsonDeserialize<SoldaLixResInfo>(json);
            var paths = NasUtil.Execute<List<string>>(() => KuCommonLibrary.PathUtil.GetResPaths(info.DataType, new string[] { info.ResPath }));

            Assert.Equal(DataType.LightCase, info.DataType);
            Assert.Equal(scene, Assert.Single(paths));
        }
    }
}
