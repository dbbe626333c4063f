using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;

namespace PelneZa
{
    /// <summary>
    /// SQLite access over one connection to one database file (created when missing). Entities map by
    /// property name to columns; the table is the class's [Table] name, else the class name; the key
    /// is the [KeyAttr(IsKey = true)] property. [IgnoreInsert] properties are no columns,
    /// [IgnoreUpdate] ones keep their stored value on update.
    /// </summary>
    public class SQLiteHelper : IDisposable
    {
        private readonly SQLiteConnection _connection;
        private SQLiteTransaction _transaction;

        /// <summary>
        /// dbPath is a file path, or a connection string starting with "data source=".
        /// </summary>
        public SQLiteHelper(string dbPath)
        {
            var connectionString = dbPath != null && dbPath.TrimStart().StartsWith("data source=", StringComparison.OrdinalIgnoreCase)
                ? dbPath
                : $"Data Source={dbPath}";
            _connection = new SQLiteConnection(connectionString);
            _connection.Open();
        }

        #region Dapper style

        public string GetTableName<T>()
        {
            return GetTableName(typeof(T));
        }

        /// <summary>
        /// A full SELECT runs as given; anything else (a WHERE/ORDER BY tail) is read from T's table.
        /// </summary>
        public async Task<List<T>> GetListAsync<T>(string sql, object param = null)
        {
            if (!sql.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                sql = $"SELECT * FROM {GetTableName(typeof(T))} {sql}";
            }
            return (await _connection.QueryAsync<T>(sql, param, _transaction)).ToList();
        }

        public List<T> Query<T>(string sql, object param = null)
        {
            return _connection.Query<T>(sql, param, _transaction).ToList();
        }

        public async Task<T> ExecuteScalarAsync<T>(string sql, object param = null)
        {
            return await _connection.ExecuteScalarAsync<T>(sql, param, _transaction);
        }

        public async Task<int> ExecuteAsync(string sql, object param = null)
        {
            return await _connection.ExecuteAsync(sql, param, _transaction);
        }

        public Task<int> ExecuteNonQueryAsync(string sql, object param = null)
        {
            return ExecuteAsync(sql, param);
        }

        public Task<int> ExecuteNoQueryAsync(string sql, object param = null)
        {
            return ExecuteAsync(sql, param);
        }

        public async Task<int> ExecuteNonQueryAsync(CommandType commandType, string sql, params SQLiteParameter[] parameters)
        {
            using (var command = CreateCommand(commandType, sql, parameters))
            {
                return await command.ExecuteNonQueryAsync();
            }
        }

        public async Task<T> GetByIdAsync<T>(object id)
        {
            var key = GetKeyProperty(typeof(T));
            var sql = $"SELECT * FROM {GetTableName(typeof(T))} WHERE {key.Name}=@Id";
            return (await _connection.QueryAsync<T>(sql, new { Id = id }, _transaction)).FirstOrDefault();
        }

        public async Task<List<T>> FindListAsync<T>()
        {
            return (await _connection.QueryAsync<T>($"SELECT * FROM {GetTableName(typeof(T))}", null, _transaction)).ToList();
        }

        public async Task<List<T>> FindListByWhereAsync<T>(string where, string orderBy = null)
        {
            var sql = $"SELECT * FROM {GetTableName(typeof(T))} WHERE {where}" + (string.IsNullOrEmpty(orderBy) ? "" : $" ORDER BY {orderBy}");
            return (await _connection.QueryAsync<T>(sql, null, _transaction)).ToList();
        }

        public async Task<List<TField>> FindFieldListByWhereAsync<T, TField>(string where, string field)
        {
            var sql = $"SELECT {field} FROM {GetTableName(typeof(T))} WHERE {where}";
            return (await _connection.QueryAsync<TField>(sql, null, _transaction)).ToList();
        }

        /// <summary>
        /// The value of column key in the first row of table (LocalRes unless named).
        /// </summary>
        public async Task<T> FindFistByKeyAsync<T>(string key, string tableName = "LocalRes")
        {
            return await _connection.ExecuteScalarAsync<T>($"SELECT {key} FROM {tableName} LIMIT 1", null, _transaction);
        }

        public async Task<int> CountAsync<T>(string where = null)
        {
            var sql = $"SELECT COUNT(*) FROM {GetTableName(typeof(T))}" + (string.IsNullOrEmpty(where) ? "" : $" WHERE {where}");
            return await _connection.ExecuteScalarAsync<int>(sql, null, _transaction);
        }

        public async Task<bool> IsExist<T>(T entity)
        {
            var key = GetKeyProperty(typeof(T));
            var sql = $"SELECT COUNT(*) FROM {GetTableName(typeof(T))} WHERE {key.Name}=@Id";
            return await _connection.ExecuteScalarAsync<int>(sql, new { Id = key.GetValue(entity) }, _transaction) > 0;
        }

        public async Task<int> InsertAsync<T>(T entity, bool isIncludeKey = false)
        {
            var key = GetKeyProperty(typeof(T));
            var columns = GetColumns(typeof(T)).Where(p => isIncludeKey || p != key).Select(p => p.Name).ToList();
            var sql = $"INSERT INTO {GetTableName(typeof(T))} ({string.Join(",", columns)}) VALUES ({string.Join(",", columns.Select(c => "@" + c))})";
            return await _connection.ExecuteAsync(sql, ToParameters(entity, typeof(T)), _transaction);
        }

        /// <summary>
        /// Inserts the entity only when no row has column = value; true when a row was inserted.
        /// </summary>
        public async Task<bool> InsertAtDbNotHasKeyAsync<T>(T entity, string column, object value)
        {
            var count = await _connection.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM {GetTableName(typeof(T))} WHERE {column}=@Value", new { Value = value }, _transaction);
            if (count > 0)
            {
                return false;
            }
            return await InsertAsync(entity, true) > 0;
        }

        public async Task<int> UpdateAsync<T>(T entity)
        {
            return await _connection.ExecuteAsync(GetUpdateSql(typeof(T)), ToParameters(entity, typeof(T)), _transaction);
        }

        public int Update<T>(T entity)
        {
            return _connection.Execute(GetUpdateSql(typeof(T)), ToParameters(entity, typeof(T)), _transaction);
        }

        public async Task<bool> UpdateListAsync<T>(T entity)
        {
            return await UpdateAsync(entity) > 0;
        }

        public async Task<int> DeleteAsync<T>(T entity)
        {
            var key = GetKeyProperty(typeof(T));
            return await _connection.ExecuteAsync($"DELETE FROM {GetTableName(typeof(T))} WHERE {key.Name}=@Id", new { Id = key.GetValue(entity) }, _transaction);
        }

        public async Task<int> DeleteAsync<T>(string where)
        {
            return await _connection.ExecuteAsync($"DELETE FROM {GetTableName(typeof(T))} WHERE {where}", null, _transaction);
        }

        public int Delete<T>(T entity)
        {
            var key = GetKeyProperty(typeof(T));
            return _connection.Execute($"DELETE FROM {GetTableName(typeof(T))} WHERE {key.Name}=@Id", new { Id = key.GetValue(entity) }, _transaction);
        }

        public async Task<int> DeleteBatchAsync<T>(IEnumerable<T> entities)
        {
            var count = 0;
            foreach (var entity in entities)
            {
                count += await DeleteAsync(entity);
            }
            return count;
        }

        public async Task<bool> ContainsColumn(string tableName, string columnName)
        {
            var columns = await _connection.QueryAsync<string>("SELECT name FROM pragma_table_info(@tableName)", new { tableName }, _transaction);
            return columns.Any(c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }

        public async Task<bool> AddColumnAsync(string tableName, string columnName, string columnType, object defaultValue = null)
        {
            var sql = $"ALTER TABLE {tableName} ADD COLUMN {columnName} {columnType}";
            if (defaultValue != null)
            {
                sql += defaultValue is string s ? $" DEFAULT '{s.Replace("'", "''")}'" : $" DEFAULT {defaultValue}";
            }
            await _connection.ExecuteAsync(sql, null, _transaction);
            return await ContainsColumn(tableName, columnName);
        }

        /// <summary>
        /// Creates dbPath as a copy of the template file templatePath (an empty database when the
        /// template is missing); false when that fails.
        /// </summary>
        public static bool CreateDBWithPath(string dbPath, string templatePath)
        {
            try
            {
                var dir = Path.GetDirectoryName(dbPath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (File.Exists(templatePath))
                {
                    File.Copy(templatePath, dbPath, true);
                }
                else
                {
                    SQLiteConnection.CreateFile(dbPath);
                }
                return File.Exists(dbPath);
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region ADO style

        public DataTable ExecuteDataTable(string sql, params SQLiteParameter[] parameters)
        {
            using (var command = CreateCommand(CommandType.Text, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        public int ExecuteNonQuery(bool isNewTransaction, CommandType commandType, string sql, params SQLiteParameter[] parameters)
        {
            if (isNewTransaction)
            {
                BeginTransaction();
            }
            using (var command = CreateCommand(commandType, sql, parameters))
            {
                var count = command.ExecuteNonQuery();
                if (isNewTransaction)
                {
                    CommitTransaction();
                }
                return count;
            }
        }

        public void BeginTransaction()
        {
            _transaction = _connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            _transaction?.Commit();
            _transaction = null;
        }

        #endregion

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _transaction?.Dispose();
            _connection.Dispose();
        }

        #region helpers

        private SQLiteCommand CreateCommand(CommandType commandType, string sql, SQLiteParameter[] parameters)
        {
            var command = _connection.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = sql;
            command.Transaction = _transaction;
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }
            return command;
        }

        private static string GetTableName(Type type)
        {
            return type.GetCustomAttribute<TableAttribute>(true)?.Name ?? type.Name;
        }

        private static PropertyInfo GetKeyProperty(Type type)
        {
            var columns = GetColumns(type);
            return columns.FirstOrDefault(p => p.GetCustomAttribute<KeyAttrAttribute>(true)?.IsKey == true)
                ?? columns.FirstOrDefault(p => p.Name == "Id");
        }

        /// <summary>
        /// The properties that are columns: public, readable and writable, not [IgnoreInsert].
        /// </summary>
        public static List<PropertyInfo> GetColumns(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                            && p.GetCustomAttribute<IgnoreInsertAttribute>(true) == null)
                .ToList();
        }

        private static string GetUpdateSql(Type type)
        {
            var key = GetKeyProperty(type);
            var columns = GetColumns(type).Where(p => p != key && p.GetCustomAttribute<IgnoreUpdateAttribute>(true) == null).Select(p => p.Name);
            return $"UPDATE {GetTableName(type)} SET {string.Join(",", columns.Select(c => $"{c}=@{c}"))} WHERE {key.Name}=@{key.Name}";
        }

        /// <summary>
        /// The column values of entity as parameters (enums as their numbers).
        /// </summary>
        private static DynamicParameters ToParameters(object entity, Type type)
        {
            var parameters = new DynamicParameters();
            foreach (var p in GetColumns(type))
            {
                var value = p.GetValue(entity);
                if (value is Enum)
                {
                    value = Convert.ToInt64(value);
                }
                parameters.Add(p.Name, value);
            }
            return parameters;
        }

        #endregion
    }
}
