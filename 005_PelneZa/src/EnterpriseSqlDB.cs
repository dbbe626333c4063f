/*
 * Stores and reads project records and resource links in a SQLite file through Dapper, overriding
 * the async data-access methods of SqlliteDB. Every method opens its own connection on the
 * inherited _dbPath inside Task.Run, runs one statement or a batch, and disposes the connection
 * when the lambda ends, so calls share no connection state. InitTable creates the ProInfos, LLRess
 * and LLUserRess tables and has to have run on a file before any other method, because all of them
 * name those tables. Write methods return Dapper's affected-row counts, and lookups return lists,
 * a single record or a 0/1 existence flag.
 */
using Dapper;
using PelneZa.Models.DataBase;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 企业版数据库
    /// </summary>
    public class EnterpriseSqlDB : SqlliteDB
    {

        private SqlliteDB m_freeDB;
        private static EnterpriseSqlDB _Instance;
     
        public EnterpriseSqlDB() 
        {
        }


        public override async Task DeleteLLRes(LLRes res)
        {
            // The lambda's row count is awaited but not passed on to the caller. An Id with no
            // matching row deletes nothing and raises no error.
            await Task.Run(() => {

                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);

                var rows = sqlConn.Execute("delete from LLRess where Id=@id", new
                {
                    id = res.Id
                });
                return rows;
            });
        }
        public override async Task InitTable()
        {
            await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Because of "if not exists", repeated InitTable calls leave existing tables and
                // rows untouched. Id INTEGER PRIMARY KEY aliases the rowid, so inserts that omit
                // Id get a fresh key from SQLite.
                sqlConn.Execute(@"CREATE TABLE if not exists ProInfos(
                              Id INTEGER PRIMARY KEY,acctid TEXT,hw_unitTypeID TEXT,proId TEXT ,keyyy TEXT ,pro_dbh TEXT,proNumber numeric,targetCount numeric,batchNumber numeric,areaCode TEXT,gxprocessId TEXT,type TEXT,totalCount numeric,processPrice numeric,usedCount numeric,userId INTEGER,OpenGzIds TEXT,ctime INTEGER);");

                sqlConn.Execute(@"CREATE TABLE if not exists LLRess(
                              Id INTEGER PRIMARY KEY,ResName TEXT,ResUrl TEXT,ResLinkUrl TEXT,ctime INTEGER);");

                sqlConn.Execute(@"CREATE TABLE if not exists LLUserRess(
                              Id INTEGER PRIMARY KEY,llid INTEGER ,userid INTEGER,ctime INTEGER);");
            });
        }


        public override async Task<List<LLRes>> GetRes(int userid)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);

                // Loads every LLRess row, filling LLRes properties from the columns with matching
                // names.
                var res = sqlConn.Query<LLRes>("select * from LLRess");

               
                return res.ToList();
            });
        }

        public override async Task<int> GetResByLLID(int llid)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
            
                // Only whether a row exists matters here: the mapped object is discarded, giving 1
                // when an LLRess row has Id = llid and 0 otherwise.
                var res = sqlConn.QueryFirstOrDefault<ProjectDB>("select * from LLRess where Id = @llid", new { llid = llid });
                if (res != null) 
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
              
            });
        }
        public override async Task<int> AddRess(List<LLRes> ress)
        {
            return await Task.Run(() =>
            {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                var sqlStr = "insert into LLRess (ResName,ResUrl,ResLinkUrl,ctime) values(@ResName,@ResUrl,@ResLinkUrl,@ctime)";
                // Dapper runs the insert once for each element of ress and sums the counts, so a
                // list of three returns 3 and an empty list returns 0. The rows are not wrapped in
                // a transaction, so a failure partway through keeps the rows already inserted.
                var rows = sqlConn.Execute(sqlStr, ress);
                return rows;
            });
        }

        public override async Task<int> AddLLUserRess(List<LLUserRes> llids)
        {
            
            return await Task.Run(() =>
            {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                var sqlStr = "insert into LLUserRess (llid,userid,ctime) values(@llid,@userid,@ctime)";
                // Follows the same per-element batch pattern as AddRess. The table has no unique
                // constraint, so repeating an llid/userid pair adds another row.
                var rows = sqlConn.Execute(sqlStr, llids);
                return rows;
            });
        }

        public override async Task<int> AddUserLLID(LLUserRes llUserRes)
        {
            return await Task.Run(() =>
            {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                var sqlStr = "insert into LLUserRess (llid,userid,ctime) values(@llid,@userid,@ctime)";
                // This is the single-object form of the LLUserRess insert and returns 1 when the
                // row is written.
                var rows = sqlConn.Execute(sqlStr, llUserRes);
                return rows;
            });
        }

        public override async Task<List<LLUserRes>> GetUserLLIDs(int userId)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Returns an empty list when the user has no link rows.
                var res = sqlConn.Query<LLUserRes>("select * from LLUserRess Where userid=@userid",new { userid = userId});

                return res.ToList();
            });
        }

        public override async Task<int> GetUserLLID(int llid)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Untyped query that checks whether any user is linked to llid, not one particular
                // user. It gives 1 if a row is found and 0 if none is.
                var res = sqlConn.QueryFirstOrDefault("select * from LLUserRess where llid = @llid", new { llid = llid });
                if (res != null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            });
        }

        public override async Task<int> AddOrUpdateRes(LLRes res)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // An Id of 0 marks a new record. After the insert, the passed object still has Id
                // 0, because the key SQLite assigns is not read back.
                if (res.Id == 0)
                {
                    var exeRes = sqlConn.Execute("insert into LLRess (ResName,ResUrl,ResLinkUrl,ctime) values(@ResName,@ResUrl,@ResLinkUrl,@ctime)", res);

                    return exeRes;
                }
                else
                {
                    // Updates by integer Id and returns 0 when no row has that Id. There is no
                    // fallback insert in that case.
                    var exeRes = sqlConn.Execute("UPDATE LLRess SET ResName=@ResName ,ResUrl=@ResUrl,ResLinkUrl=@ResLinkUrl,ctime=@ctime WHERE Id= @id", new
                    {
                        ResName = res.ResName,
                        ResUrl = res.ResUrl,
                        ResLinkUrl = res.ResLinkUrl,
                        ctime = res.ctime,
                        id = res.Id,
                    });

                    return exeRes;
      
                }
            });
        }

        public override async Task<int> AddProject(ProjectDB project)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Id is left out so SQLite assigns it. Dapper binds each @name from the property
                // of project with the same name.
                var exeRes = sqlConn.Execute("insert into ProInfos (acctid,hw_unitTypeID,proId,keyyy,pro_dbh,proNumber,targetCount,batchNumber,areaCode,gxprocessId,type,totalCount,processPrice,usedCount,userId,OpenGzIds,ctime) values(@acctid,@hw_unitTypeID,@proId,@keyyy,@pro_dbh,@proNumber,@targetCount,@batchNumber,@areaCode,@gxprocessId,@type,@totalCount,@processPrice,@usedCount,@userId,@OpenGzIds,@ctime)",  project);

                return exeRes;
            });
        }

        public override async Task<int> DeleteProject(ProjectDB project)
        {
            return await Task.Run(() => {

                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);

                // The delete is keyed on the text proId column, not the integer Id. proId has no
                // UNIQUE constraint, so every row sharing it is removed and counted.
                var rows = sqlConn.Execute("delete from ProInfos where proId=@proid", new {
                    proid = project.proId
                });
                return rows;
            });
        }

        public override async Task<int> UpdateProject(ProjectDB project)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Rewrites every column except Id and proId. Every row whose proId matches
                // receives the same values.
                var exeRes = sqlConn.Execute("UPDATE ProInfos SET acctid=@acctid ,hw_unitTypeID=@hw_unitTypeID,keyyy=@keyyy,pro_dbh=@pro_dbh,proNumber=@proNumber,targetCount=@targetCount,batchNumber=@batchNumber,areaCode=@areaCode,gxprocessId=@gxprocessId,type=@type,totalCount=@totalCount,processPrice=@processPrice,usedCount=@usedCount,userId=@userId,OpenGzIds=@OpenGzIds,ctime = @ctime WHERE proId = @proId", new
                {
                    acctid = project.acctid,
                    hw_unitTypeID = project.hw_unitTypeID,
                    keyyy = project.keyyy,
                    pro_dbh = project.pro_dbh,
                    proNumber = project.proNumber,
                    targetCount = project.targetCount,
                    batchNumber = project.batchNumber,
                    areaCode = project.areaCode,
                    gxprocessId = project.gxprocessId,
                    type = project.type,
                    totalCount = project.totalCount,
                    processPrice = project.processPrice,
                    usedCount = project.usedCount,
                    userId = project.userId,
                    OpenGzIds = project.OpenGzIds,
                    ctime = project.ctime,
                    proId = project.proId
                });
                return exeRes;
            });
        }

        public override async Task<ProjectDB> GetProjectById(string projectId)
        {
            return await Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Gives null when no row matches. If proId is duplicated, it returns the first row
                // SQLite yields, in no guaranteed order.
                var res = sqlConn.QueryFirstOrDefault<ProjectDB>("select * from ProInfos where proId = @projectId", new { projectId = projectId});
                return res;
            });
        }

        public override async Task<List<ProjectDB>> GetProjectList(int userid)
        {
            return await  Task.Run(() => {
                using SQLiteConnection sqlConn = new SQLiteConnection(_dbPath);
                // Rows with larger ctime come first. A user with no projects gets an empty list.
                var list = sqlConn.Query<ProjectDB>("SELECT * FROM ProInfos Where userId=@userid ORDER BY ctime DESC", new { userid = userid });
                return list.ToList();
            });
        }
    }
}
