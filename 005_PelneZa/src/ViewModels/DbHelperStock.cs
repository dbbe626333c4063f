using Dapper;
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 本机的搜索记录库（项目数据目录下的 SQLite 文件）
    /// </summary>
    public class DbHelperStock : IDisposable
    {
        private readonly SQLiteConnection conn;

        public DbHelperStock()
        {
            conn = new SQLiteConnection($"Data Source={Path.Combine(GlobalInfo.DataPath, "stock.db")}");
        }

        /// <summary>
        /// 按 SQL 读出全部行
        /// </summary>
        public T[] ReadDataPerson<T>(string sql)
        {
            return conn.Query<T>(sql).ToArray();
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }
}
