using System;
using System.IO;
using System.Linq;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    public class ConstUtilTests
    {
        [Fact]
        public void SourceFilesOfAnExtractedFolderAreFoundInSubfoldersWhateverTheCase()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            try
            {
                File.WriteAllText(Path.Combine(dir, "a.ies"), "");
                File.WriteAllText(Path.Combine(dir, "sub", "b.IES"), "");
                File.WriteAllText(Path.Combine(dir, "readme.txt"), "");

                var files = ConstUtil.GetDataSourceFile(DataType.Light, dir).Select(Path.GetFileName).OrderBy(t => t).ToList();

                Assert.Equal(new[] { "a.ies", "b.IES" }, files);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
