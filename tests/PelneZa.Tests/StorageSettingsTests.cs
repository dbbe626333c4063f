using System.IO;
using System.Threading;
using PelneZa.Models.Setting;
using PelneZa.Options.ViewModels;
using Xunit;

namespace PelneZa.Tests
{
    public class StorageSettingsTests
    {
        [Fact]
        public void StorageGoesToTheFirstCheckedDriveAndSpillsToTheCheckedOneWithMostFreeSpace()
        {
            var vm = new StorageSettingsViewModel();
            vm.DriveInfoCollections.Add(new DiskData { Name = "C", Path = @"C:\", FreeSize = 10, Checked = true });
            vm.DriveInfoCollections.Add(new DiskData { Name = "D", Path = @"D:\", FreeSize = 50, Checked = true });
            vm.DriveInfoCollections.Add(new DiskData { Name = "E", Path = @"E:\", FreeSize = 90 });

            Assert.Equal(@"C:\Pixiv", vm.StoragePath());
            Assert.Equal(@"S_D:\Pixiv", vm.LargerDrives());
        }

        [Fact]
        public void CheckingDrivesStoresTheirStorageFolders()
        {
            var vm = new StorageSettingsViewModel();
            var d = new DiskData { Name = "D", Path = @"D:\", Checked = true };
            vm.DriveInfoCollections.Add(new DiskData { Name = "C", Path = @"C:\" });
            vm.DriveInfoCollections.Add(d);

            vm.DriveChecked(d);
            Assert.Equal(new[] { @"D:\Pixiv" }, ConfigHelper.Instance.LargeStorePaths);

            d.Checked = false;
            vm.DriveChecked(d);
            Assert.Equal(new[] { "" }, ConfigHelper.Instance.LargeStorePaths);
        }

        [Fact]
        public void ImportCopiesNewFilesAndCountsTheOnesAlreadyThere()
        {
            string root = Path.Combine(Path.GetTempPath(), "import3dl-" + Path.GetRandomFileName());
            string src = Path.Combine(root, "src"), dst = Path.Combine(root, "dst");
            Directory.CreateDirectory(Path.Combine(src, "wood"));
            Directory.CreateDirectory(Path.Combine(dst, "wood"));
            File.WriteAllText(Path.Combine(src, "wood", "a.mat"), "a");
            File.WriteAllText(Path.Combine(src, "wood", "b.mat"), "b");
            File.WriteAllText(Path.Combine(dst, "wood", "b.mat"), "old");
            try
            {
                var job = ImportJob.Instance;
                job.Start(src, dst, () => { });
                while (job.ImportStatus == ThreadState.Running) Thread.Sleep(10);

                var memory = job.ImportSharedMemory;
                Assert.Equal(new[] { 2, 2, 1, 1, 0 }, new[] { memory.Total, memory.Count, memory.Success, memory.Exist, memory.Failed });
                Assert.Equal(ImportStatus.Ready, memory.Status);
                Assert.Equal("a", File.ReadAllText(Path.Combine(dst, "wood", "a.mat")));
                Assert.Equal("old", File.ReadAllText(Path.Combine(dst, "wood", "b.mat")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
