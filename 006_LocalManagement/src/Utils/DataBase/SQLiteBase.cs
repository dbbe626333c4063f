using System;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement
{
    public static class SQLiteBase
    {
        /// <summary>
        /// Creates the entity's table in the database (dropped first when isDrop) and adds the
        /// columns an older table lacks.
        /// </summary>
        public static async Task CreateTableByName(string dbPath, Type entityType, bool isDrop)
        {
            var builder = TableBuilderVip.BuildTable(entityType);
            using (var db = new SQLiteHelper(dbPath))
            {
                if (isDrop)
                {
                    await db.ExecuteAsync($"DROP TABLE IF EXISTS {builder.TableName}");
                }
                await db.ExecuteAsync(builder.ToSql());
                foreach (var column in SQLiteHelper.GetColumns(entityType))
                {
                    if (!await db.ContainsColumn(builder.TableName, column.Name))
                    {
                        await db.AddColumnAsync(builder.TableName, column.Name, TableBuilderVip.SqliteType(column.PropertyType));
                    }
                }
            }
        }
    }

    public static class SqliteManager
    {
        public static void CloseAndDisposeSQLiteHelper(SQLiteHelper helper)
        {
            helper?.Close();
            helper?.Dispose();
        }
    }
}
