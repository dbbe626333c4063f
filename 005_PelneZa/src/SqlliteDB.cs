/*
 * Provides an abstract SQLite data-access base: subclasses supply table setup and the project
 * operations, while this class implements reads and writes for the LLReses and LLUserReses tables.
 * Each virtual method wraps its work in Task.Run, creates its own SQLiteHelper on dbPath, runs one
 * statement or a batch, and maps DataTable rows to model objects. dbPath must be set before any of
 * these methods runs, because every helper is built from it. Batch writes run inside a transaction
 * and send exceptions to GlobalInfo.Log on the UI thread through Caliburn.Micro's Execute.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa.Models.DataBase;
using PelneZa;

namespace PelneZa
{
    public abstract class SqlliteDB
    {
        /// <summary>
        /// Raw file path handed directly to every SQLiteHelper constructor below; only _dbPath adds
        /// the "Data Source=" prefix to turn it into a connection string.
        /// </summary>
        public string dbPath;

        /// <summary>
        /// 数据库文件 <see cref="dbPath"/> 的连接串
        /// </summary>
        protected string _dbPath => $"Data Source={dbPath}";

        /// <summary>
        /// Shared static handle to one concrete implementation; this class never assigns it, so
        /// whatever creates the subclass must set it before use.
        /// </summary>
        internal static SqlliteDB Instance;

        /// <summary>
        /// 初始化数据表
        /// </summary>
        /// <returns></returns>
        public abstract Task InitTable();

        /// <summary>
        /// 新增项目信息
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public abstract Task<int> AddProject(ProjectDB project);

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public abstract Task<int> DeleteProject(ProjectDB project);

        /// <summary>
        /// 更新项目
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public abstract Task<int> UpdateProject(ProjectDB project);

        /// <summary>
        /// 根据Id获取项目信息
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public abstract Task<ProjectDB> GetProjectById(string projectId);

        /// <summary>
        /// 获取项目列表
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public abstract Task<List<ProjectDB>> GetProjectList(int userid);

        /// <summary>
        /// 获取在线收集的性别列表
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public virtual async Task<List<LLRes>> GetRes(int userid)
        {
            // Task.Run moves the blocking query and row mapping off the caller's thread; awaiting
            // it hands back the finished list.
            return await Task.Run(() =>
            {
                List<LLRes> LLRess = new List<LLRes>();

                // userid is an int, so the interpolated WHERE compares numbers; ORDER BY Gender
                // returns rows grouped by gender value.
                string SQL = $"SELECT * FROM LLReses where UserId = {userid} ORDER BY Gender";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                // A null DataTable is handled by the check below, in which case the method returns
                // an empty list rather than null.
                var list = sqlitehelper.ExecuteDataTable(SQL);

                // The connection can be closed before mapping because a DataTable holds its rows
                // in memory, independent of the open connection.
                sqlitehelper.Close();

                if (list != null)
                {
                    foreach (System.Data.DataRow row in list.Rows)
                    {
                        // SQLite returns INTEGER columns as Int64, so each boxed value is unboxed
                        // to long first and then narrowed to int; unboxing straight to int would
                        // throw. Every listed column must be non-NULL, since DBNull cannot be cast
                        // to long. IsEnable maps any non-zero value to true, so a stored 2 becomes
                        // true.
                        LLRess.Add(new LLRes()
                        {
                            Id = (int)(long)row["Id"],
                            LLID = (int)(long)row["LLID"],
                            SearchCount = (int)(long)row["SearchCount"],
                            IsEnable = ((int)(long)row["IsEnable"]) == 0 ? false : true,
                            Gender = (int)(long)row["Gender"],
                            UserId = (int)(long)row["UserId"],
                            LLIDCount = (int)(long)row["LLIDCount"],
                            Generation = (int)(long)row["Generation"],
                        });
                    }

                    // Every record loaded from the table starts with IsLocation false, whatever
                    // the model's default is.
                    foreach (var res in LLRess)
                    {
                        res.IsLocation = false;
                    }
                }
                return LLRess;
            });

        }
        /// <summary>
        /// Same column mapping as GetRes, but filtered by the Nas column; the studioId argument is
        /// matched against the UserId column.
        /// </summary>
        public virtual async Task<List<LLRes>> GetResForNotNas(int studioId)
        {
            return await Task.Run(() =>
            {
                List<LLRes> LLRess = new List<LLRes>();

                // Rows whose Nas is NULL or any value other than '1' are returned. Rows last
                // written by AddOrUpdateRes have Nas set to NULL and are included.
                string SQL = $"SELECT * FROM LLReses where UserId = {studioId}  AND (Nas IS NULL OR Nas <> '1') ORDER BY Gender";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                var list = sqlitehelper.ExecuteDataTable(SQL);

                sqlitehelper.Close();

                if (list != null)
                {
                    foreach (System.Data.DataRow row in list.Rows)
                    {
                        LLRess.Add(new LLRes()
                        {
                            Id = (int)(long)row["Id"],
                            LLID = (int)(long)row["LLID"],
                            SearchCount = (int)(long)row["SearchCount"],
                            IsEnable = ((int)(long)row["IsEnable"]) == 0 ? false : true,
                            Gender = (int)(long)row["Gender"],
                            UserId = (int)(long)row["UserId"],
                            LLIDCount = (int)(long)row["LLIDCount"],
                            Generation = (int)(long)row["Generation"],
                        });
                    }

                    // As in GetRes, each returned record has IsLocation forced to false.
                    foreach (var res in LLRess)
                    {
                        res.IsLocation = false;
                    }
                }
                return LLRess;
            });

        }

        /// <summary>
        /// 根据LLID获取单独某个Res
        /// </summary>
        /// <param name="llid"></param>
        /// <returns></returns>
        public virtual async Task<int> GetResByLLID(int llid)
        {
            // Returns the number of LLReses rows with this LLID rather than a record, so callers
            // can use 0 to mean the LLID is absent.
            return await Task.Run(() =>
            {
                string SQL = $"SELECT * FROM LLReses WHERE LLID = {llid}";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                var data = sqlitehelper.ExecuteDataTable(SQL);

                sqlitehelper.Close();

                return data.Rows.Count;
            });
        }
        /// <summary>
        /// 批量添加Res
        /// </summary>
        /// <param name="ress"></param>
        /// <returns></returns>
        public virtual async Task<int> AddRess(List<LLRes> ress)
        {
            return await Task.Run(() =>
            {
                // REPLACE INTO deletes any existing row that conflicts on a unique or primary key
                // constraint and inserts a fresh one, so unlisted columns such as Nas fall back to
                // their defaults on the new row.
                string SQL = "REPLACE INTO LLReses (LLID,Gender,UserId,IsEnable,LLIDCount,Generation,SearchCount) values (@LLID,@Gender,@UserId,@IsEnable,@LLIDCount,@Generation,@SearchCount)";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);
                // The transaction groups the per-row statements so the whole list is written under
                // a single commit.
                sqlitehelper.BeginTransaction();

                try
                {
                    // An empty list executes nothing and still returns 1.
                    foreach (var res in ress)
                    {
                        sqlitehelper.ExecuteNonQuery(false, System.Data.CommandType.Text, SQL, new System.Data.SQLite.SQLiteParameter("@LLID", res.LLID)
                        , new System.Data.SQLite.SQLiteParameter("@Gender", res.Gender)
                        , new System.Data.SQLite.SQLiteParameter("@UserId", res.UserId)
                        , new System.Data.SQLite.SQLiteParameter("@IsEnable", res.IsEnable ? 1 : 0)
                        , new System.Data.SQLite.SQLiteParameter("@LLIDCount", res.LLIDCount)
                        , new System.Data.SQLite.SQLiteParameter("@Generation", res.Generation)
                        , new System.Data.SQLite.SQLiteParameter("@SearchCount", res.SearchCount));
                    }
                    // Returned only when every row executed without an exception; the finally
                    // block still commits and closes before the value leaves.
                    return 1;
                }
                catch (Exception ex)
                {
                    // The exception is logged on the UI thread and then swallowed, so control
                    // falls through to return -1.
                    Execute.OnUIThread(() =>
                    {
                        GlobalInfo.Log.Error("数据库存储错误，请联系贴子作者", ex);
                    });
                }
                finally
                {
                    // CommitTransaction runs on both the success path and after a caught
                    // exception, so rows written before a failing row are kept.
                    sqlitehelper.CommitTransaction();
                    sqlitehelper.Close();
                    sqlitehelper.Dispose();
                }
                // Reached only when the loop threw.
                return -1;
            });
        }

        /// <summary>
        ///  批量添加用户表 LLUserRes
        /// </summary>
        /// <param name="llids"></param>
        /// <returns></returns>
        public virtual async Task<int> AddLLUserRess(List<LLUserRes> llids)
        {
            return await Task.Run(() =>
            {
                // INSERT OR IGNORE skips a row that would violate a constraint, so adding an
                // existing pair leaves the table unchanged and raises no error.
                string SQL = $"INSERT OR IGNORE INTO LLUserReses (UserId,LLID) values (@UserId,@LLID)";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                // All pairs are inserted under one transaction, committed in the finally block on
                // either path.
                sqlitehelper.BeginTransaction();

                try
                {
                    foreach (var llid in llids)
                    {
                        sqlitehelper.ExecuteNonQuery(false, System.Data.CommandType.Text, SQL, new System.Data.SQLite.SQLiteParameter("@UserId", llid.UserId)
                        , new System.Data.SQLite.SQLiteParameter("@LLID", llid.LLID));
                    }
                }
                catch (Exception ex)
                {
                    Execute.OnUIThread(() =>
                    {
                        GlobalInfo.Log.Error("数据库存储错误，请联系贴子作者", ex);
                    });
                }
                finally
                {
                    sqlitehelper.CommitTransaction();
                    sqlitehelper.Close();
                    sqlitehelper.Dispose();
                }
                // The method returns -1 whether or not the loop finished, so its result does not
                // distinguish success from failure.
                return -1;
            });
        }

        /// <summary>
        /// 添加LLUserRes
        /// </summary>
        /// <param name="llUserRes"></param>
        /// <returns></returns>
        public virtual async Task<int> AddUserLLID(LLUserRes llUserRes)
        {
            return await Task.Run(() =>
            {
                string SQL = $"INSERT OR IGNORE INTO LLUserReses (UserId,LLID) values (@UserId,@LLID)";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                Console.WriteLine("LLUserReses");

                // Returns whatever the helper's ExecuteNonQuery reports for this single INSERT OR
                // IGNORE; no transaction is used for one row.
                return sqlitehelper.ExecuteNonQuery(false, System.Data.CommandType.Text, SQL, new System.Data.SQLite.SQLiteParameter("@UserId", llUserRes.UserId)
                    , new System.Data.SQLite.SQLiteParameter("@LLID", llUserRes.LLID));
            });
        }

        /// <summary>
        /// 获取用户LL信息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public virtual async Task<List<LLUserRes>> GetUserLLIDs(int userId)
        {
            return await Task.Run(() =>
            {
                List<LLUserRes> resList = new List<LLUserRes>();
                // Rows come back ordered by LLID for the given user.
                string SQL = $"SELECT * FROM LLUserReses WHERE UserId = {userId} order by LLID";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                var list = sqlitehelper.ExecuteDataTable(SQL);

                sqlitehelper.Close();

                if (list != null)
                {
                    foreach (System.Data.DataRow row in list.Rows)
                    {
                        // Integer columns are unboxed from long as in GetRes; only Id, LLID and
                        // UserId are mapped.
                        resList.Add(new LLUserRes()
                        {
                            Id = (int)(long)row["Id"],
                            LLID = (int)(long)row["LLID"],
                            UserId = (int)(long)row["UserId"],
                        });
                    }
                }
                return resList;

            });
        }
        /// <summary>
        /// 获取用户LL信息
        /// </summary>
        /// <param name="llid"></param>
        /// <returns></returns>
        public virtual async Task<int> GetUserLLID(int llid)
        {
            // Counts LLUserReses rows with this LLID across all users, so a result above 1 means
            // several users share it.
            return await Task.Run(() =>
            {
                string SQL = $"SELECT * FROM LLUserReses WHERE LLID = {llid}";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                var data = sqlitehelper.ExecuteDataTable(SQL);

                sqlitehelper.Close();

                return data.Rows.Count;
            });
        }

        /// <summary>
        /// 单个添加Res
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public virtual async Task<int> AddOrUpdateRes(LLRes res)
        {
            return await Task.Run(() =>
            {
                // The UPDATE sets Nas to NULL, so a row written here is returned again by
                // GetResForNotNas. SearchCount is not in the SET list, so an existing row keeps
                // its stored SearchCount even though the parameter is supplied.
                string SQL = $"UPDATE LLReses SET Gender = @Gender,UserId = @UserId, LLIDCount = @LLIDCount,IsEnable = @IsEnable,Generation = @Generation,Nas = NULL WHERE LLID =  @LLID";

                SQLiteHelper sqlitehelper = new SQLiteHelper(dbPath);

                var updateCount = sqlitehelper.ExecuteNonQuery(false, System.Data.CommandType.Text, SQL, new System.Data.SQLite.SQLiteParameter("@LLID", res.LLID)
                    , new System.Data.SQLite.SQLiteParameter("@Gender", res.Gender)
                    , new System.Data.SQLite.SQLiteParameter("@UserId", res.UserId)
                    , new System.Data.SQLite.SQLiteParameter("@IsEnable", res.IsEnable ? 1 : 0)
                    , new System.Data.SQLite.SQLiteParameter("@LLIDCount", res.LLIDCount)
                    , new System.Data.SQLite.SQLiteParameter("@Generation", res.Generation)
                    , new System.Data.SQLite.SQLiteParameter("@SearchCount", res.SearchCount));

                // An UPDATE that matches no row reports 0, which triggers the insert; for example,
                // an LLID not yet stored gives 0 and is inserted, while an existing LLID is
                // updated and the method returns 1.
                if (updateCount == 0)
                {
                    // The insert path does store SearchCount, so a newly created row takes the
                    // caller's value.
                    string sql = $"INSERT OR IGNORE INTO LLReses (LLID,Gender,UserId,IsEnable,LLIDCount,Generation,SearchCount) values (@LLID,@Gender,@UserId,@IsEnable,@LLIDCount,@Generation,@SearchCount)";

                    SQLiteHelper sqlitehelper1 = new SQLiteHelper(dbPath);

                    // The helper's result is returned directly, so the insert branch reports the
                    // helper's result rather than the fixed 1.
                    return sqlitehelper1.ExecuteNonQuery(true, System.Data.CommandType.Text, sql, new System.Data.SQLite.SQLiteParameter("@LLID", res.LLID)
                  , new System.Data.SQLite.SQLiteParameter("@Gender", res.Gender)
                  , new System.Data.SQLite.SQLiteParameter("@UserId", res.UserId)
                  , new System.Data.SQLite.SQLiteParameter("@IsEnable", res.IsEnable ? 1 : 0)
                  , new System.Data.SQLite.SQLiteParameter("@LLIDCount", res.LLIDCount)
                  , new System.Data.SQLite.SQLiteParameter("@Generation", res.Generation)
                  , new System.Data.SQLite.SQLiteParameter("@SearchCount", res.SearchCount));
                }
                // A fixed 1 is returned after a successful update, whatever the actual number of
                // changed rows.
                return 1;
            });
        }
        /// <summary>
        /// 删除Res
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public virtual async Task DeleteLLRes(LLRes res)
        {
            // Deletes by the row's Id, not by LLID, so a record whose Id matches no row removes
            // nothing.
            await Task.Run(() =>
            {
            // res.Id is an int, so the interpolated WHERE is a numeric comparison; res must not be
            // null, because its Id is read here.
            string SQL2 = $"DELETE FROM LLReses WHERE Id = {res.Id}";
            SQLiteHelper sqlitehelper1 = new SQLiteHelper(dbPath);
            sqlitehelper1.ExecuteNonQuery(true, System.Data.CommandType.Text, SQL2);
            });
        }

    }
}
