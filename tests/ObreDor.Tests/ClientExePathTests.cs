using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace ObreDor.Tests
{
    public class ClientExePathTests
    {
        [Fact]
        public void ClientPathsNameTheRunningClientsOwnFile()
        {
            // The running client is a copy of sleep named SyviLix, beside its SyviLix.exe.
            var dir = Path.Combine(Path.GetTempPath(), "obredor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var client = Path.Combine(dir, "SyviLix");
            File.Copy("/bin/sleep", client);
            File.WriteAllText(Path.Combine(dir, "SyviLix.exe"), "");
            Process.Start("chmod", "+x " + client).WaitForExit();
            using (var host = Process.Start(client, "30"))
            {
                try
                {
                    Thread.Sleep(300);
                    var wf = new WindowFunction();
                    Assert.True(File.Exists(wf.GetLykStartExePath()));
                    Assert.Equal(wf.GetLykStartExePath(), wf.GetLykExePath());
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
