using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenMcdf;
using Xunit;

namespace DependNetLib.Tests
{
    public class MaxAnalyzeTests
    {
        [Fact]
        public void GetMaxFileInfoReadsSavedVersionAndRenderer()
        {
            var file = WriteMaxFile(
                "3ds Max Version: 25.00", "Build: 25.0.0.997", "Saved As Version: 22.00",
                "Render Width=640", "Renderer Name=V-Ray 5, hotfix 2");
            Assert.Equal("2020@VRay-5", new MaxAnalyze().GetMaxFileInfo(file));
        }

        [Fact]
        public void GetMaxFileInfoKeepsDefaultsWhenTheFileHasNoSummary()
        {
            var file = WriteMaxFile();
            Assert.Equal("2010@VRay-0.0.0", new MaxAnalyze().GetMaxFileInfo(file));
        }

        [Fact]
        public void GetMaxFileInfoReturnsTheErrorForAFileThatIsNoCompoundFile()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "not a max file");
            Assert.Contains("Exception", new MaxAnalyze().GetMaxFileInfo(file));
        }

        // A compound file like a .max: a Scene stream and, given document parts, the document summary
        // property set 3ds Max writes (code page 1200, PIDDSI_DOCPARTS as a vector of strings).
        private static string WriteMaxFile(params string[] docParts)
        {
            var file = Path.Combine(Path.GetTempPath(), "dependnetlib-" + Guid.NewGuid().ToString("N") + ".max");
            using (var root = RootStorage.Create(file))
            {
                using (var scene = root.CreateStream("Scene"))
                    scene.Write(new byte[64], 0, 64);
                if (docParts.Length > 0)
                {
                    var bytes = DocumentSummary(docParts);
                    using (var summary = root.CreateStream("\u0005DocumentSummaryInformation"))
                        summary.Write(bytes, 0, bytes.Length);
                }
            }
            return file;
        }

        private static byte[] DocumentSummary(string[] docParts)
        {
            var section = new List<byte>();
            var codePage = new List<byte>();
            codePage.AddRange(BitConverter.GetBytes(0x02));
            codePage.AddRange(BitConverter.GetBytes(1200));
            var parts = new List<byte>();
            parts.AddRange(BitConverter.GetBytes(0x101E));
            parts.AddRange(BitConverter.GetBytes(docParts.Length));
            foreach (var part in docParts)
            {
                var text = Encoding.Unicode.GetBytes(part + "\0");
                parts.AddRange(BitConverter.GetBytes(text.Length));
                parts.AddRange(text);
                while (parts.Count % 4 != 0) parts.Add(0);
            }
            const int table = 8 + 2 * 8;
            section.AddRange(BitConverter.GetBytes(table + codePage.Count + parts.Count));
            section.AddRange(BitConverter.GetBytes(2));
            section.AddRange(BitConverter.GetBytes(0x01));
            section.AddRange(BitConverter.GetBytes(table));
            section.AddRange(BitConverter.GetBytes(0x0D));
            section.AddRange(BitConverter.GetBytes(table + codePage.Count));
            section.AddRange(codePage);
            section.AddRange(parts);

            var stream = new List<byte> { 0xFE, 0xFF, 0, 0 };
            stream.AddRange(BitConverter.GetBytes(0x00020006));
            stream.AddRange(new byte[16]);
            stream.AddRange(BitConverter.GetBytes(1));
            stream.AddRange(new Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE").ToByteArray());
            stream.AddRange(BitConverter.GetBytes(48));
            stream.AddRange(section);
            return stream.ToArray();
        }
    }
}
