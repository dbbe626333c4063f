/*
 * Reads, adds and deletes LocalBatchAddPath records in the SQLite file main_ui.db under
 * AppDir.LocalValueDir. Each data method opens its own SQLiteHelper and closes it in a finally
 * block, so no connection is shared between calls. VerifyDataBase first runs EnsureTableExist to
 * create the table, then reports whether the file exists and the table already holds rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 批量添加数据库工具类
    /// 管理数据库数据库的创建和连接，提供增删改查等方法接口
    /// </summary>
    public class BatchAddDbUtil
    {
        /// <summary>
        /// 管理数据库文件路径
        /// </summary>
        public string DataBaseFilePath { get; }

        public BatchAddDbUtil()
        {
            // The path is fixed once here and used by every method except EnsureTableExist, which
            // takes its file as a parameter.
            DataBaseFilePath = Path.Combine(AppDir.LocalValueDir, "main_ui.db");
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="dataType">类型：1收藏 2下载 3占位图</param>
        /// <returns>返回列表数据</returns>
        public async Task<List<LocalBatchAddPath>> GetPathList(int userId, int dataType)
        {
            SQLiteHelper sqlHelper = null;
            try
            {
                // The helper is opened for this one query and closed in finally even if the query
                // throws.
                sqlHelper = new SQLiteHelper(DataBaseFilePath);
                // Both filter values are ints interpolated into the clause, and rows come back
                // newest Id first.
                return await sqlHelper.GetListAsync<LocalBatchAddPath>($"WHERE {nameof(LocalBatchAddPath.UserId)}={userId} AND {nameof(LocalBatchAddPath.DataType)}={dataType} ORDER BY {nameof(LocalBatchAddPath.Id)} DESC");
            }
            finally
            {
                if (sqlHelper != null)
                {
                    sqlHelper.Close();
                }
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="pathInfo">路径信息</param>
        /// <returns>返回执行结果</returns>
        public async Task<bool> AddPath(LocalBatchAddPath pathInfo)
        {
            SQLiteHelper sqlHelper = null;
            try
            {
                sqlHelper = new SQLiteHelper(DataBaseFilePath);
                // Success means InsertAsync reported more than zero affected rows.
                return await sqlHelper.InsertAsync(pathInfo) > 0;
            }
            finally
            {
                if (sqlHelper != null)
                {
                    sqlHelper.Close();
                }
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="list">删除的对象集合</param>
        /// <returns>返回执行的结果</returns>
        public async Task<bool> DeletePaths(List<LocalBatchAddPath> list)
        {
            SQLiteHelper sqlHelper = null;
            try
            {
                sqlHelper = new SQLiteHelper(DataBaseFilePath);
                // Returns true whenever the reported count is above zero, so removing only some of
                // the list still counts as success.
                return await sqlHelper.DeleteBatchAsync(list) > 0;
            }
            finally
            {
                if (sqlHelper != null)
                {
                    sqlHelper.Close();
                }
            }
        }


        /// <summary>
        /// 检查数据库是否需要初始化
        /// </summary>
        public async Task<bool> VerifyDataBase()
        {
            try
            {
                // The table is created first through a separate helper that is closed before this
                // method continues.
                await EnsureTableExist(DataBaseFilePath);
                //必须创建一个SQLiteHelper对象，否则不会创建数据库文件
                SQLiteHelper sqlHelper = new SQLiteHelper(DataBaseFilePath);
                GlobalInfo.Log.Debug("创建SQLiteHelper以创建数据库文件：" + Path.GetFileName(DataBaseFilePath));
                // A missing file after the helper is created reports false without querying.
                if (!File.Exists(DataBaseFilePath))
                {
                    return false;
                }

                // Returns true only when the LocalBatchAddPath table holds at least one row, so
                // an empty table also reports false.
                var count = await sqlHelper.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM {sqlHelper.GetTableName<LocalBatchAddPath>()}");
                if (count > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and falls through to the final false.
                GlobalInfo.Log.Error("检查数据库出错", ex);
            }

            return false;
        }


        /// <summary>
        /// 确保表存在
        /// </summary>
        public async Task EnsureTableExist(string dbFile)
        {
            SQLiteHelper sqlHelper = null;
            try
            {
                sqlHelper = new SQLiteHelper(dbFile);
                // The SQL built from the LocalBatchAddPath type is run through ExecuteScalarAsync,
                // and its result is discarded.
                await sqlHelper.ExecuteScalarAsync<object>(TableBuilderVip.BuildTable(typeof(LocalBatchAddPath)).ToSql());
            }
            finally
            {
                if (sqlHelper != null)
                {
                    sqlHelper.Close();
                }
            }
        }
    }
}
