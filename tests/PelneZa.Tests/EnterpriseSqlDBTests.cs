using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models.DataBase;
using Xunit;

namespace PelneZa.Tests
{
    public class EnterpriseSqlDBTests
    {
        private static EnterpriseSqlDB NewDb()
        {
            var file = Path.Combine(Path.GetTempPath(), "pelneza-" + Guid.NewGuid().ToString("N") + ".db");
            return new EnterpriseSqlDB { dbPath = file };
        }

        [Fact]
        public async Task ProjectIsAddedReadUpdatedAndDeleted()
        {
            var db = NewDb();
            await db.InitTable();
            await db.AddProject(new ProjectDB { proId = "p1", acctid = "a", userId = 7, proNumber = 3, processPrice = 1.5, ctime = 100 });

            var read = await db.GetProjectById("p1");
            Assert.Equal("a", read.acctid);
            Assert.Equal(3, read.proNumber);
            Assert.Single(await db.GetProjectList(7));

            read.acctid = "b";
            Assert.Equal(1, await db.UpdateProject(read));
            Assert.Equal("b", (await db.GetProjectById("p1")).acctid);

            Assert.Equal(1, await db.DeleteProject(read));
            Assert.Null(await db.GetProjectById("p1"));
        }

        [Fact]
        public async Task ResourceIsStoredAndListed()
        {
            var db = NewDb();
            await db.InitTable();
            await db.AddOrUpdateRes(new LLRes { ResName = "chair", ResUrl = "http://127.0.0.1/chair", ctime = 5 });

            var all = await db.GetRes(0);
            Assert.Equal("chair", all.Single().ResName);
        }
    }
}
