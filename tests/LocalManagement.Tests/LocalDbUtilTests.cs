using System;
using System.IO;
using System.Threading.Tasks;
using KuCommonLibrary;
using LocalManagement.Utils.DataBase;
using LocalManagement.Utils.SearchImage;
using Xunit;

namespace LocalManagement.Tests
{
    public class LocalDbUtilTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lm-" + Guid.NewGuid().ToString("N"));

        public LocalDbUtilTests()
        {
            AppDirectory.LocalValueDir = Path.Combine(_dir, "local");
            AppDirectory.SettingDir = Path.Combine(_dir, "setting");
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        [Fact]
        public async Task BatchAddPathsAreKeptPerUserAndTypeAndDeleted()
        {
            var db = new BatchAddDbUtil();
            Assert.False(await db.VerifyDataBase());

            Assert.True(await db.AddPath(new LocalBatchAddPath(new[] { @"D:\models\chair" }) { UserId = 3, DataType = 1 }));
            Assert.True(await db.AddPath(new LocalBatchAddPath(new[] { @"D:\models\desk" }) { UserId = 4, DataType = 1 }));

            var list = await db.GetPathList(3, 1);
            var path = Assert.Single(list);
            Assert.True(path.Id > 0);
            Assert.True(await db.VerifyDataBase());
            Assert.True(await db.DeletePaths(list));
            Assert.Empty(await db.GetPathList(3, 1));
            Assert.Single(await db.GetPathList(4, 1));
        }

        [Fact]
        public async Task SearchImageRecordsAreFilteredBySourceAndDeletedById()
        {
            var db = new SearchImageDbUtil();
            Assert.True(await db.AddRecord(new LocalSearchImageInfo { RecordId = 9, ResSource = 2, UserId = 1 }));
            Assert.True(await db.AddRecord(new LocalSearchImageInfo { RecordId = 10, ResSource = 3, UserId = 1 }));

            Assert.Equal(9, Assert.Single(await db.GetRecordList(2)).RecordId);
            Assert.Equal(2, (await db.GetRecordList(null)).Count);

            Assert.True(await db.DeleteRecord(9));
            Assert.False(await db.DeleteRecord(9));
            Assert.Equal(10, Assert.Single(await db.GetRecordList(null)).RecordId);
        }

        [Fact]
        public async Task BackupCleanupErrorReachesItsCaller()
        {
            var backupDir = Directory.CreateDirectory(Path.Combine(_dir, "databackupdir")).FullName;
            for (int i = 0; i < 30; i++)
                File.WriteAllText(Path.Combine(backupDir, i + ".db"), "");
            // A file name that is not UTF-8 is listed, but its length cannot be read.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sh", "-c \"touch $(printf 'x\\377.db')\"") { WorkingDirectory = backupDir, UseShellExecute = false }).WaitForExit();

            var cleanup = typeof(DbBackUpUtil).GetMethod("BackHandleJobDataBaseFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            await Assert.ThrowsAnyAsync<IOException>(() => (Task)cleanup.Invoke(new DbBackUpUtil(), new object[] { backupDir }));
        }
    }
}
