using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace ObreDor.Tests
{
    public class WindowFunctionTests
    {
        [Fact]
        public void SendResultWritesOneLinePerPart()
        {
            new WindowFunction().SendResult("ok#2#");
            var lines = File.ReadAllLines(Path.Combine(Path.GetTempPath(), "SoldaLix", "MaxExecuteResult.txt"));
            Assert.Equal(new[] { "ok", "2", "" }, lines);
        }

        [Fact]
        public void ReadConfigInfoReturnsRootOrChildOrNull()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<VersionInfo><Install><path>/opt/client</path></Install></VersionInfo>");
            var config = new XmlConfigUtil(file, "VersionInfo");
            Assert.Equal("VersionInfo", config.ReadConfigInfo("").Name.LocalName);
            Assert.Equal("/opt/client", config.ReadConfigInfo("Install").Element("path").Value);
            Assert.Null(config.ReadConfigInfo("Missing"));
            Assert.Null(new XmlConfigUtil(file + ".none", "VersionInfo").ReadConfigInfo(""));
        }

        [Fact]
        public void OpenExportViewStartsTheExportToolFromTheClientFolder()
        {
            // The running client is a copy of sleep named syvilix; the export tool records its arguments.
            var dir = Path.Combine(Path.GetTempPath(), "obredor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var client = Path.Combine(dir, "syvilix");
            File.Copy("/bin/sleep", client);
            var argsFile = Path.Combine(dir, "args.txt");
            var tool = Path.Combine(dir, "SoldaLix.exe");
            File.WriteAllText(tool, "#!/bin/sh\necho \"$@\" > " + argsFile + "\n");
            Process.Start("chmod", "+x " + client + " " + tool).WaitForExit();
            File.Delete(Path.Combine(Path.GetTempPath(), "LiuYunKuTheme.txt"));
            using (var host = Process.Start(client, "30"))
            {
                try
                {
                    Thread.Sleep(300);
                    new WindowFunction().OpenExportView(7);
                    for (var i = 0; i < 50 && !File.Exists(argsFile); i++) Thread.Sleep(100);
                    Assert.Equal($"7 {Process.GetCurrentProcess().Id} 1 0", File.ReadAllText(argsFile).Trim());
                    // The client's own file in its folder.
                    Assert.Equal(Path.Combine(dir, "SyviLix.exe"), new WindowFunction().GetLykExePath());
                }
                finally
                {
                    host.Kill();
                    host.WaitForExit();
                }
            }
        }
    }
}
