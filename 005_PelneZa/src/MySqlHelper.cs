/*
 * Builds MySQL tables from a .NET type's public properties and runs Dapper queries and insert,
 * update and delete statements over one shared connection. Column types come from
 * GetSqlTypeFromProperty, and decimals get (16,2). The generated statements use each property name
 * both as a column and as a Dapper parameter, so the entity object itself supplies the values, and
 * the Number property acts as the key. The batch methods run the single-row method once per entity
 * inside ExecuteOperationAsync, which opens the connection and commits after the loop.
 * AddNewFields is static and uses its own connection to create a missing table or add missing
 * columns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using Dapper;
using System.Data;
using System.ComponentModel;

namespace PelneZa
{
    /// <summary>
    /// Holds one connection for the whole life of the instance, and Dispose closes it.
    /// </summary>
    public class MySqlHelper : IDisposable
    {
        #region 连接MySql数据库
        /// <summary>
        /// 连接MySql数据库
        /// </summary>
        /// <param name="domainName">域名或ip</param>
        /// <param name="dbName">数据库名</param>
        /// <param name="userId">登录账户</param>
        /// <param name="userPwd">登录密码</param>
        /// <param name="portNo">端口号</param>
        private readonly MySqlConnection _connection;
        /// <summary>
        /// The connection is only built here, not opened; Dapper opens a closed connection for the
        /// length of each call.
        /// </summary>
        public MySqlHelper(string domainName, string dbName, string userId, string userPwd, int portNo)
        {
            var connStr = $"Data Source={domainName};Initial Catalog={dbName};Persist Security Info=true;pooling=true;User Id={userId};Password={userPwd};port={portNo}";
            _connection = new MySqlConnection(connStr);
        }

        /// <summary>
        /// 自动创建表及新的字段
        /// </summary>
        /// <param name="classType">表类型</param>
        /// <param name="domainName">域名或ip</param>
        /// <param name="dbName">数据库名</param>
        /// <param name="userId">登录账户</param>
        /// <param name="userPwd">登录密码</param>
        /// <param name="portNo">端口号</param>
        public static async Task AddNewFields(Type classType, string domainName, string dbName,
            string userId, string userPwd, int portNo, bool isVerifyAllFields = false)
        {
            var connStr = $"Data Source={domainName};" +
                          $"Initial Catalog={dbName};Persist Security Info=true;" +
                          $"pooling=true;User Id={userId};Password={userPwd};" +
                          $"port={portNo}";
            // This connection is separate from any instance connection and is used only by this
            // method.
            var mySqlConnection = new MySqlConnection(connStr);

            // Each tuple pairs the bare property name, which is compared with existing columns,
            // with the full column definition used in the DDL.
            var propertys = new List<Tuple<string, string>>();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(classType))
            {
                var columnName = pd.Name;
                // The type must match exactly, so a property of type int? or bool throws below
                // before any SQL is sent.
                var columeType = GetSqlTypeFromProperty(pd.PropertyType);
                if (string.IsNullOrEmpty(columeType))
                {
                    throw new Exception("Unknown entity property type: " + pd.PropertyType);
                }
                // A decimal property named Price becomes `Price` decimal(16,2).
                string dec = pd.PropertyType == typeof(decimal) ? "(16,2)" : "";
                propertys.Add(new Tuple<string, string>(columnName, $"`{columnName}` {columeType}{dec}"));
            }

            var sql = $"select exists(select 1 from information_schema.tables where" +
                            $" table_schema = database() and table_name = @TableName);";
            // The table lookup uses the type's short name, without namespace, in the database
            // named in the connection string.
            var isExists = mySqlConnection.ExecuteScalar<bool>(sql, new
            {
                TableName = $"{classType.Name}"
            });
            if (!isExists)
            {
                // For properties Id (int) and Name (string) this gives CREATE TABLE Item (`Id` int
                // , `Name` varchar(256)); with one property no comma is added, and a type with no
                // properties throws when reading the first entry.
                sql = $"CREATE TABLE {classType.Name} ({propertys[0].Item2} {(propertys.Count > 1 ? "," : "")} {string.Join(",", propertys.Skip(1).Select(p => p.Item2).ToList())}) "
                    +$" ENGINE = InnoDB CHARACTER SET = utf8";
                await mySqlConnection.ExecuteAsync(sql);
            }
            else if (isVerifyAllFields)
            {
                // This branch runs only when the table already exists and isVerifyAllFields is
                // true; otherwise an existing table is left untouched.
                sql = @"SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.Columns
                                WHERE table_name=@TableName AND table_schema=database();";

                var columnNames = mySqlConnection.Query<string>(sql, new
                {
                    TableName = $"{classType.Name}"
                }).ToList();
                // If no column names come back, nothing is altered.
                if (columnNames == null || columnNames.Count <= 0)
                {
                    return;
                }
                foreach (var property in propertys)
                {
                    // Contains is an ordinal, case-sensitive match, so a column that differs only
                    // in letter case is treated as missing and an ALTER is attempted.
                    if (columnNames.Contains(property.Item1)) // 已经存在的排除
                    {
                        continue;
                    }
                    // A failed ALTER is swallowed and the loop moves on to the next property, so
                    // one bad column does not stop the others.
                    try
                    { // 添加新的列
                        sql = $"alter table {classType.Name} add {property.Item2}";
                        await mySqlConnection.ExecuteAsync(sql);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the shared connection synchronously if needed, starts a transaction, awaits the
        /// work and commits. If the work throws, the transaction is disposed without Commit and the
        /// exception propagates.
        /// </summary>
        private async Task<int> ExecuteOperationAsync(Func<Task<int>> action)
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();
            using (IDbTransaction transaction = await _connection.BeginTransactionAsync())
            {
                int result = await action.Invoke();
                transaction.Commit();
                return result;
            }
        }
        #endregion

        /// <summary>
        /// 创建表
        /// </summary>
        public async Task CreateTable<T>()
        {
            // The table name is T's short name, matching the name AddNewFields and the statement
            // builders use.
            var className = typeof(T).Name;
            var sql = $@"";
            // An existing table is kept with its rows.
            sql = $@"CREATE TABLE IF NOT EXISTS {className} (";
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(T)))
            {
                string dec = pd.PropertyType == typeof(decimal) ? "(16,2)" : "";
                // Unmapped types produce an empty type here rather than an exception, e.g. "`Flag`
                // ," for a bool property.
                sql += $"`{pd.Name}` {MySqlHelper.GetSqlTypeFromProperty(pd.PropertyType)}{dec},";
            }
            // Drops the last comma: "(`Id` int,`Name` varchar(256)," becomes "(`Id` int,`Name`
            // varchar(256))".
            sql = sql.TrimEnd(',') + ")";
            await _connection.ExecuteAsync(sql);
        }

        /// <summary>
        /// 获取数据集合
        /// </summary>
        public async Task<List<T>> GetListAsync<T>(string sql, object param = null)
        {
            // Dapper maps result columns to T's members by name.
            return (await _connection.QueryAsync<T>(sql, param)).ToList();
        }

        /// <summary>
        /// 获取第一行的第一列的值
        /// </summary>
        public async Task<T> ExecuteScalarAsync<T>(string sql, object param = null)
        {
            return await _connection.ExecuteScalarAsync<T>(sql, param);
        }

        /// <summary>
        /// 执行sql语句或存储过程，返回受影响的行数
        /// </summary>
        public async Task<int> ExecuteAsync(string sql, object param = null)
        {
            return await _connection.ExecuteAsync(sql, param);
        }

        /// <summary>
        /// 根据ID获取对象（此方法只适合单表查询，不要用于关联查询类）
        /// </summary>
        public async Task<T> GetByIdAsync<T>(string id)
        {
            // This looks rows up by an Id column, while the update and delete builders key on
            // Number.
            var sql = $@"SELECT * FROM {typeof(T).Name} where Id=@Id";
            // Returns default(T), null for classes, when no row matches.
            return (await _connection.QueryAsync<T>(sql, new { Id = id })).FirstOrDefault();
        }

        /// <summary>
        /// 根据对象新增一行数据（Insert方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">数据对象</param>
        /// <param name="isIncludeKey">是否包含主键</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> InsertAsync<T>(T entity, bool isIncludeKey = false)
        {
            var sql = GetInsertsqlString(entity, isIncludeKey);
            // The entity is passed as the parameter object, so each @Name placeholder takes that
            // property's value.
            return await _connection.ExecuteAsync(sql, entity);
        }

        /// <summary>
        /// 批量插入数据（Insert方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entities">对象实体列表</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> InsertBatchAsync<T>(IEnumerable<T> entities)
            => await ExecuteOperationAsync(async () =>
            {
                // Sums the affected-row counts from each insert; insert keys are always left out
                // here because isIncludeKey is not passed.
                var count = 0;
                foreach (var entity in entities)
                {
                    // Each insert runs on the shared connection that ExecuteOperationAsync has
                    // already opened.
                    count += await InsertAsync(entity);
                }
                return count;
            });

        /// <summary>
        /// 根据对象修改数据库中对应的唯一一行（Update方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">修改对象</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> UpdateAsync<T>(T entity)
        {
            var sql = GetUpdatesqlString(entity);
            return await _connection.ExecuteAsync(sql, entity);
        }

        /// <summary>
        /// 批量更新数据（Update方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entities">对象实体列表</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> UpdateBatchAsync<T>(IEnumerable<T> entities)
            => await ExecuteOperationAsync(async () =>
            {
                var count = 0;
                foreach (var entity in entities)
                {
                    // Each entity is updated by its own Number value, so entities without a
                    // matching row add 0.
                    count += await UpdateAsync(entity);
                }
                return count;
            });

        /// <summary>
        /// 根据对象删除数据库中对应的唯一一行（Delete方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">删除对象</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> DeleteAsync<T>(T entity)
        {
            var sql = GetDeletesqlString(entity);
            return await _connection.ExecuteAsync(sql, entity);
        }

        /// <summary>
        /// 批量删除数据（Delete方法）
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entities">删除对象列表</param>
        /// <returns>执行函数返回被修改的数据库行数</returns>
        public async Task<int> DeleteBatchAsync<T>(IEnumerable<T> entities)
            => await ExecuteOperationAsync(async () =>
            {
                var count = 0;
                foreach (var entity in entities)
                {
                    // Entities whose Number is 0 get an empty statement from GetDeletesqlString,
                    // which is still passed to ExecuteAsync.
                    count += await DeleteAsync(entity);
                }
                return count;
            });


        /// <summary>
        /// 根据实体自动生成插入语句
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">插入对象</param>
        /// <param name="isIncludeKey">是否包含主键</param>
        /// <returns>sql语句</returns>
        private string GetInsertsqlString<T>(T entity, bool isIncludeKey)
        {
            var columns = new List<string>();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(entity))
            {
                // The Number property is matched case-insensitively and skipped unless
                // isIncludeKey is true, e.g. Number and Name give INSERT INTO Item (`Name`) VALUES
                // (@Name).
                if (!isIncludeKey && pd.Name.ToLower() == "number")
                    continue;
                columns.Add(pd.Name);
            }

            // Column names are wrapped in backticks, but the table name is not.
            return $@"INSERT INTO {typeof(T).Name} ({string.Join(",", columns.Select(c => $"`{c}`"))}) VALUES ({string.Join(",", columns.Select(p => $"@{p}"))})";
        }

        /// <summary>
        /// 根据对象自动生成更新语句
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">更新对象</param>
        /// <returns>sql语句</returns>
        private string GetUpdatesqlString<T>(T entity)
        {
            var columns = new List<string>();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(entity))
            {
                // Every property except Number is set, including properties whose values were not
                // changed.
                if (pd.Name.ToLower() != "number")
                    columns.Add(pd.Name);
            }

            // For Number and Name this yields UPDATE Item set `Name` = @Name where Number =
            // @Number, so the entity must expose a Number property for @Number to bind.
            return $@"UPDATE {typeof(T).Name} set {string.Join(",", columns.Select(c => $"`{c}` = @{c}"))} where Number = @Number";
        }


        /// <summary>
        /// 根据对象查询条件自动生成删除语句
        /// </summary>
        /// <typeparam name="T">继承自Entity实体类的类</typeparam>
        /// <param name="entity">删除对象</param>
        /// <returns>sql语句</returns>
        private string GetDeletesqlString<T>(T entity)
        {
            // Scans the properties for one named number, in any letter case, and reads its value.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(entity))
            {
                var id = pd.GetValue(entity);
                // A value of 0 is rejected, but a null value gives null, which is not "0", so a
                // null Number still returns the delete statement.
                if (pd.Name.ToLower() == "number" && id?.ToString() != "0")
                    return $@"delete from {typeof(T).Name} where Number = @Number";
            }
            // Reached when there is no Number property or its value is 0.
            return string.Empty;
        }

        #region 辅助方法

        /// <summary>
        /// 帮助方法，映射SqlType到实体属性
        /// </summary>
        /// <param name="type">属性类型</param>
        /// <returns></returns>
        private static string GetSqlTypeFromProperty(Type type)
        {
            // Only exact matches on five CLR types map to a column type; enums and nullable types
            // fall through to null.
            if (type == typeof(DateTime))
            {
                return "DateTime";
            }

            if (type == typeof(int))
            {
                return "int";
            }

            if (type == typeof(long))
            {
                return "bigint";
            }

            if (type == typeof(decimal))
            {
                return "decimal";
            }

            if (type == typeof(string))
            {
                // String columns hold at most 256 characters.
                return "varchar(256)";
            }

            // Callers handle null differently: AddNewFields throws, and CreateTable writes an
            // empty type.
            return null;
        }
        #endregion
        public void Dispose()
        {
            // Because the connection string sets pooling=true, Close hands the physical connection
            // back to the pool.
            _connection.Close();
            GC.SuppressFinalize(this);
        }
    }
}
