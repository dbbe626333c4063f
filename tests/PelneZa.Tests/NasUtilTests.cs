using System;
using System.IO;
using System.Linq;
using KuCommonLibrary;
using PelneZa;
using Xunit;

namespace PelneZa.Tests
{
    public class NasUtilTests
    {
        [Fact]
        public void OnlyImagesAndVideosAreCopiedAndListedOnesSkipped()
        {
            var source = Path.Combine(Path.GetTempPath(), "nas-src-" + Guid.NewGuid().ToString("N"));
            var dest = Path.Combine(Path.GetTempPath(), "nas-dst-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            foreach (var name in new[] { "a.jpg", "b.txt", "skip.png", "sub/c.mp4", "sub/d.doc" })
                File.WriteAllText(Path.Combine(source, name), name);

            NasUtil.OnlyCopyFiles(source, dest, true, new[] { Path.Combine(source, "skip.png") }.ToList());

            var copied = Directory.GetFiles(dest, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dest.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "a.jpg", "sub/c.mp4" }, copied);
        }

        [Fact]
        public void DecompressReportsFailureWhenTheToolFails()
        {
            var archive = Path.GetTempFileName();
            var rar = AppDirectory.Rar;
            AppDirectory.Rar = "/bin/false";
            try
            {
                Assert.False(NasUtil.CmdDecompress(archive, Path.GetTempPath()));
            }
            finally
            {
                AppDirectory.Rar = rar;
                File.Delete(archive);
            }
        }
    }
}
