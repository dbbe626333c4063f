using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LocalManagement;
using LocalManagement.Utils.DataBase;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    public class EnterpriseMyAddSqLiteDbTests : IDisposable
    {
        private readonly string _disk;
        private readonly string _dbPath;

        public EnterpriseMyAddSqLiteDbTests()
        {
            // The "Windows disk" is a temp folder with device.json at its top, the database under Database/.
            _disk = Path.Combine(Path.GetTempPath(), "ent-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_disk, "Database"));
            Directory.CreateDirectory(Path.Combine(_disk, "Resource"));
            File.WriteAllText(Path.Combine(_disk, "device.json"), "{}");
            OsCheckHelper.WindowsDisk = _disk;
            _dbPath = Path.Combine(_disk, "Database", "enterprise_res.db");
        }

        public void Dispose()
        {
            try { Directory.Delete(_disk, true); } catch { }
        }

        private static LocalRes NewRes(int userId, string name)
        {
            return new LocalRes { ResName = name, ResType = 1, UserId = userId, ResRelativePath = name };
        }

        [Fact]
        public async Task AddFindAndDeleteResourceWithImages()
        {
            var db = new EnterpriseMyAddSqLiteDb();
            await db.EnsureTableExist(_dbPath);
            var res = NewRes(7, "chair");

            var dir = await db.AddLocalRes(res);

            Assert.Equal(Path.Combine(_disk, "Resource", res.Id), dir);
            var found = await db.GetLocalResByUserId(null, 7);
            Assert.Equal("chair", Assert.Single(found).ResName);
            Assert.Equal(1, await db.GetCountByUserId(null, 7));
            Assert.Empty(await db.GetLocalResByUserId(null, 8));

            Assert.True(await db.AddLocalResImage(new LocalResImg(res.Id, "a.jpg", true), null));
            Assert.Equal("a.jpg", Assert.Single(await db.GetNewestLocalResImage(res)).ImageRelativePath);

            await db.DeleteLocalResImages(res);
            Assert.Null(await db.GetNewestLocalResImage(res));
            await db.DeleteLocalRes(res);
            Assert.Empty(await db.GetLocalResByUserId(null, 7));
        }

        [Fact]
        public void NasModeRunsTheActionOnce()
        {
            var wasMySql = NasUtil.IsUseMySql;
            NasUtil.IsUseMySql = false;
            try
            {
                var runs = 0;
                new EnterpriseMyAddDbUtil(true).NasExecute(new Action(() => Interlocked.Increment(ref runs)));

                Thread.Sleep(500);
                Assert.Equal(1, runs);
            }
            finally
            {
                NasUtil.IsUseMySql = wasMySql;
            }
        }
    }
}
