using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PelneZa;
using Xunit;

namespace PelneZa.Tests
{
    public class SqlliteDBTests
    {
        [Fact]
        public async Task IntegerColumnsAreReadBackAsNumbers()
        {
            var file = Path.Combine(Path.GetTempPath(), "pelneza-" + Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new SQLiteConnection($"Data Source={file}"))
            {
                conn.Execute("CREATE TABLE LLReses(Id INTEGER PRIMARY KEY, LLID INTEGER, SearchCount INTEGER, IsEnable INTEGER, Gender INTEGER, UserId INTEGER, LLIDCount INTEGER, Generation INTEGER, Nas TEXT)");
                conn.Execute("INSERT INTO LLReses VALUES(3, 42, 5, 1, 2, 7, 9, 1, '0')");
            }

            var res = (await new EnterpriseSqlDB { dbPath = file }.GetResForNotNas(7)).Single();

            Assert.Equal(42, res.LLID);
            Assert.True(res.IsEnable);
            Assert.Equal(9, res.LLIDCount);
        }

        [Fact]
        public async Task ARowWithNoNasMarkIsListedAsNotSynced()
        {
            var file = Path.Combine(Path.GetTempPath(), "pelneza-" + Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new SQLiteConnection($"Data Source={file}"))
            {
                conn.Execute("CREATE TABLE LLReses(Id INTEGER PRIMARY KEY, LLID INTEGER, SearchCount INTEGER, IsEnable INTEGER, Gender INTEGER, UserId INTEGER, LLIDCount INTEGER, Generation INTEGER, Nas TEXT)");
                // As AddOrUpdateRes leaves a row it has just written: Nas NULL.
                conn.Execute("INSERT INTO LLReses VALUES(4, 43, 0, 1, 2, 7, 1, 1, NULL)");
                conn.Execute("INSERT INTO LLReses VALUES(5, 44, 0, 1, 2, 7, 1, 1, '1')");
            }

            var res = (await new EnterpriseSqlDB { dbPath = file }.GetResForNotNas(7)).Single();

            Assert.Equal(43, res.LLID);
        }
    }
}
