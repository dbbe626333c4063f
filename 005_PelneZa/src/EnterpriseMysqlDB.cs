/*
 * Stores data-card resources, the links between users and cards, and projects in MySQL, overriding
 * the async data methods of SqlliteDB. The constructor reads the account settings once. Each
 * public method then builds a MySqlHelper from those settings and, when they are null, returns
 * early with null, 0, -1 or nothing, depending on its return type. InitTable probes four tables
 * with a query that matches no rows and creates a table when its probe throws; the other methods
 * read and write three of those tables. Card rows live in home_Res, user links in UserResTable
 * keyed by plCode, and projects in projectTable, where deleting only sets isDelete. SQL runs
 * through Dapper, with parameters bound from dictionaries or from model properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PelneZa.Models.DataBase;
using MySql.Data.MySqlClient;

namespace PelneZa
{
    /// <summary>
    /// Mysql操作数据库
    /// </summary>
    public class EnterpriseMysqlDB : SqlliteDB
    {
        /// <summary>
        /// Connection settings taken at construction. A null value means no MySQL account is
        /// configured, which GetMySqlHelper reports by returning null.
        /// </summary>
        private readonly AccountInfo mySqlInfo;

        /// <summary>
        /// Reads the account settings once and stores them in mySqlInfo. Every helper that
        /// GetMySqlHelper builds later uses this stored value.
        /// </summary>
        public EnterpriseMysqlDB()
        {
            //获取内部的租户信息
            mySqlInfo = GlobalTools.GetSql();
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return;
            }
        }
        
        /// <summary>
        /// mysql帮助类
        /// </summary>
        /// <returns></returns>
        private MySqlHelper GetMySqlHelper()
        {
            // No settings gives no helper. Each caller turns this null into its own result: null
            // for lists and projects, 0 for GetResByLLID, -1 for the other int methods, and a
            // plain return for the void tasks.
            if (mySqlInfo == null)
            {
                return null;
            }

            // Create helper 
            MySqlHelper helper =
                new MySqlHelper(mySqlInfo.Server, mySqlInfo.Port, mySqlInfo.Db, mySqlInfo.User, mySqlInfo.Password);
            // A new helper is built on each call, so each public method runs its statements on the
            // Connection of its own helper.
            return helper;
        }


        /// <summary>
        /// 上方账户信息
        /// </summary>
        public AccountInfo MySqlInfo => mySqlInfo;

        /// <summary>
        /// 初始化表
        /// </summary>
        public override async Task InitTable()
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return;
            }

            // "Where 1=2" matches no row, so this probe reads no data. It only throws when the
            // table is missing or the statement cannot run. Any exception, including one from a
            // failed connection, leads to a CREATE TABLE attempt.
            string scr = "Select Count(*) as count from home_Res Where 1=2 limit 1";
            MySqlCommand com = new MySqlCommand(scr, mySqlHelper.Connection);
            try
            {
                // The value is discarded; only whether the call throws decides if the table is
                // created.
                var count = await com.ExecuteScalarAsync();
            }
            catch (Exception e)
            {
                //查询失败则创建一个新的表
                string createScr =
                    @"CREATE TABLE `home_Res` (
                                              `LLID` int(11) NOT NULL AUTO_INCREMENT COMMENT '流量卡标识',
                                              `MSID` nvarchar(255) DEFAULT NULL COMMENT 'MSID',
                                              `ICCID` nvarchar(255) DEFAULT NULL COMMENT 'ICCID',
                                              `ADSL` nvarchar(255) DEFAULT NULL COMMENT '宽带账户',
                                              `ADSLPWD` nvarchar(255) DEFAULT NULL COMMENT '宽带账户密码',
                                              `PHONEPWD` nvarchar(255) DEFAULT NULL,
                                              `PWON` nvarchar(255) DEFAULT NULL,
                                              `USIM` nvarchar(255) DEFAULT NULL COMMENT 'USIM',
                                              `PHONESim` nvarchar(255) DEFAULT NULL,
                                              `StandardIMEI` nvarchar(255) DEFAULT NULL COMMENT '标准机身码',
                                              `SIMLL` int(11) DEFAULT NULL COMMENT '卡流量',
                                              `SIMLLCirculate` int(11) DEFAULT NULL COMMENT '卡流量周期',
                                              `ShelfLife` datetime DEFAULT NULL COMMENT '有效期',
                                              `BelongSupplier` nvarchar(255) DEFAULT NULL COMMENT '归属供应商',
                                              `BelongPackage` nvarchar(255) DEFAULT NULL COMMENT '归属套餐',
                                              `Description` nvarchar(255) DEFAULT NULL COMMENT '描述',
                                              `LastModifyTime` datetime DEFAULT NULL COMMENT '最后修改时间',
                                              `IMEI1` nvarchar(255) DEFAULT NULL COMMENT 'IMEI1',
                                              `IMEI2` nvarchar(255) DEFAULT NULL COMMENT 'IMEI2',
                                              `SBModel` nvarchar(255) DEFAULT NULL COMMENT '手机型号',
                                              `PhoneNumber` nvarchar(255) DEFAULT NULL COMMENT '电话',
                                              `Kname` nvarchar(255) DEFAULT NULL COMMENT 'K名',
                                              `WifiSSID` nvarchar(255) DEFAULT NULL COMMENT '无线Wifi名',
                                              `WifiPassword` nvarchar(255) DEFAULT NULL COMMENT '无线Wifi密码',
                                              `AppLoginID` nvarchar(255) DEFAULT NULL COMMENT 'APP登录账号',
                                              `AppLoginPassword` nvarchar(255) DEFAULT NULL COMMENT 'APP登录密码',
                                              `casAccountID` nvarchar(255) DEFAULT NULL COMMENT 'CAS登录账号',
                                              `casAccountPassword` nvarchar(255) DEFAULT NULL COMMENT 'CAS登录密码',
                                              `andriodid` nvarchar(255) DEFAULT NULL,
                                              `UC_SUID` nvarchar(255) DEFAULT NULL,
                                              `plCode` nvarchar(255) DEFAULT NULL,
                                              `bindingMobile` nvarchar(255) DEFAULT NULL,
                                              PRIMARY KEY(`LLID`) USING BTREE
                                            ) ENGINE = InnoDB AUTO_INCREMENT = 1 DEFAULT CHARSET = utf8;";
                // home_Res gets LLID as an AUTO_INCREMENT primary key. The insert statements below
                // leave LLID out, so the database assigns it.
                MySqlCommand createScrCom = new MySqlCommand(createScr, mySqlHelper.Connection);
                try
                {
                    // ADO.NET returns null as the scalar of a statement with no result set, so on
                    // success the value logged here is null.
                    string count = await createScrCom.ExecuteScalarAsync() as string;
                    FileTools.LogCatch(count);
                }
                catch (Exception exception)
                {
                    // A failed creation is only logged. InitTable carries on with the next table
                    // and does not rethrow.
                    FileTools.LogCatch("创建表存储过程失败"+exception.Message);
                }
            }

            // 存储表
            string supplierResScrad = "Select Count(*) as count from supplierResTable Where 1=2 limit 1";
            // supplierResTable uses msisdn as its primary key and plCode as a unique key. No other
            // method in this class reads or writes this table.
            MySqlCommand supplierResScradCom = new MySqlCommand(supplierResScrad, mySqlHelper.Connection);
            try
            {
                var count = await supplierResScradCom.ExecuteScalarAsync();
            }
            catch (Exception e)
            {
                //查询失败则创建一个新的表
                string createScr =
                    @"CREATE TABLE `supplierResTable` (
  `plCode` varchar(255) NOT NULL,
  `msisdn` varchar(255)NOT NULL COMMENT 'MSID',
  `iccid` varchar(255) DEFAULT NULL COMMENT 'ICCID',
  `ADSL` varchar(255) DEFAULT NULL COMMENT '宽带账户',
  `ADSLPWD` varchar(255) DEFAULT NULL COMMENT '宽带账户密码',
  `USIM` varchar(255) DEFAULT NULL COMMENT 'USIM',
  `StandardIMEI` varchar(255) DEFAULT NULL COMMENT '标准机身码',
  `SIMLL` int(11) DEFAULT NULL COMMENT '卡流量',
  `SIMLLCirculate` int(11) DEFAULT NULL COMMENT '卡流量周期',
  `ShelfLife` datetime DEFAULT NULL COMMENT '有效期',
  `BelongSupplier` varchar(255) DEFAULT NULL COMMENT '归属供应商',
  `BelongPackage` varchar(255) DEFAULT NULL COMMENT '归属套餐',
  `Description` varchar(255) DEFAULT NULL COMMENT '描述',
  `LastModifyTime` datetime DEFAULT NULL COMMENT '最后修改时间',
  `IMEI1` varchar(255) DEFAULT NULL COMMENT 'IMEI1',
  `IMEI2` varchar(255) DEFAULT NULL COMMENT 'IMEI2',
  `SBModel` varchar(255) DEFAULT NULL COMMENT '手机型号',
  `PhoneNumber` varchar(255) DEFAULT NULL COMMENT '电话',
  `Kname` varchar(255) DEFAULT NULL COMMENT 'K名',
  `WifiSSID` varchar(255) DEFAULT NULL COMMENT '无线Wifi名',
  `WifiPassword` varchar(255) DEFAULT NULL COMMENT '无线Wifi密码',
  `AppLoginID` varchar(255) DEFAULT NULL COMMENT 'APP登录账号',
  `AppLoginPassword` varchar(255) DEFAULT NULL COMMENT 'APP登录密码',
  `casAccountID` varchar(255) DEFAULT NULL COMMENT 'CAS登录账号',
  `casAccountPassword` varchar(255) DEFAULT NULL COMMENT 'CAS登录密码',
  PRIMARY KEY (`msisdn`) USING BTREE,
  UNIQUE KEY `plCode` (`plCode`) USING BTREE
) ENGINE=InnoDB DEFAULT CHARSET=utf8 ROW_FORMAT=DYNAMIC;";
                MySqlCommand createScrCom = new MySqlCommand(createScr, mySqlHelper.Connection);
                try
                {
                    // ExecuteNonQueryAsync is used here instead of ExecuteScalarAsync; the two
                    // differ only in the value they return, and that value is not used.
                    var count = await createScrCom.ExecuteNonQueryAsync();
                }
                catch (Exception exception)
                {
                    FileTools.LogCatch("创建表存储过程失败" + exception.Message);
                }
            }

            // 用户记录表
            string UserResScrad = "Select Count(*) as count from UserResTable Where 1=2 limit 1";
            // UserResTable has plCode as its primary key, so each card code has at most one user
            // row. AddUserLLID relies on this when it chooses between update and insert.
            MySqlCommand userResCom = new MySqlCommand(UserResScrad, mySqlHelper.Connection);
            try
            {
                var count = await userResCom.ExecuteScalarAsync();
            }
            catch
            {
                //查询失败则创建一个新的表
                string createScr =
                    @"CREATE TABLE `UserResTable` (
  `plCode`  varchar(255) NOT NULL,
  `userId`  int(11) DEFAULT NULL COMMENT '用户ID',
  `givedUserId`  int(11) DEFAULT NULL COMMENT '赠与用户的ID',
  `LLSourceType`  int(11) DEFAULT NULL COMMENT '流量卡来源',
  `LLStatusType`  int(11) DEFAULT NULL COMMENT '流量卡状态',
  `LLGivePlatformlType`  int(11) DEFAULT NULL COMMENT '赠送平台',
  PRIMARY KEY (`plCode`) USING BTREE
) ENGINE=InnoDB AUTO_INCREMENT=1 DEFAULT CHARSET=utf8 COMMENT='用户资源记录表' ROW_FORMAT=DYNAMIC;";
                MySqlCommand createScrCom = new MySqlCommand(createScr, mySqlHelper.Connection);
                try
                {
                    var count = await createScrCom.ExecuteNonQueryAsync();
                }
                catch (Exception exception)
                {
                    FileTools.LogCatch("创建表存储过程失败" + exception.Message);
                }
            }
            
            // 项目表
            string ProjectScrad = "Select Count(*) as count from projectTable Where 1=2 limit 1";
            // projectTable starts its projectId counter at 3. FromPassBackType defaults to 0, and
            // the isDelete column backs the soft delete used by DeleteProject and the two project
            // queries.
            MySqlCommand projectCom = new MySqlCommand(ProjectScrad, mySqlHelper.Connection);
            try
            {
                var count = await projectCom.ExecuteScalarAsync();
            }
            catch
            {
                //查询失败则创建一个新的表
                string createScr =
                    @"CREATE TABLE `projectTable`  (
  `projectId` int(11) NOT NULL AUTO_INCREMENT COMMENT '项目ID',
  `userId` int(11) NULL DEFAULT NULL COMMENT '用户ID',
  `isDelete` int(11) NULL DEFAULT NULL COMMENT '是否删除',
  `createTime` datetime(0) NULL DEFAULT NULL COMMENT '创建时间',
  `updateLastTime` datetime(0) NULL DEFAULT NULL COMMENT '最后更新时间',
  `remark` longtext NULL DEFAULT NULL COMMENT '备注',
  `projectName` varchar(255) NULL DEFAULT NULL COMMENT '项目名称',
  `hintType` int(11) NULL DEFAULT NULL COMMENT '用户倾向进行的任务类型',
  `actionType` int(11) NULL DEFAULT NULL COMMENT '进行的行为',
  `courseId` int(11) NULL DEFAULT NULL COMMENT '课程ID',
  `adThirdPartActionType` int(11) NULL DEFAULT NULL COMMENT '有广告商提供的任务类型',
  `FromPassBackType` int(11) NULL DEFAULT 0 COMMENT '是否需要进行设备指纹获取Code',
  PRIMARY KEY (`projectId`) USING BTREE
) ENGINE = InnoDB AUTO_INCREMENT = 3 CHARACTER SET = utf8 COLLATE = utf8_general_ci COMMENT = '项目' ROW_FORMAT = Dynamic;";
                MySqlCommand createScrCom = new MySqlCommand(createScr, mySqlHelper.Connection);
                try
                {
                    var count = await createScrCom.ExecuteNonQueryAsync();
                }
                catch (Exception exception)
                {
                    FileTools.LogCatch("创建表存储过程失败" + exception.Message);
                }
            }
        }


        /// <summary>
        /// 获取资源
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public override async Task<List<LLRes>> GetRes(int userid)
        {
            // Works in two steps. First it loads the user's link rows through GetUserLLIDs, then
            // it loads the home_Res rows whose LLID is among them. It returns null, not an empty
            // list, when there are no settings, no link list or no links, so callers must handle
            // null.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return null;
            }

            // 先查询与这个用户关联的流量卡信息.
            var llUserRess = await GetUserLLIDs(userid);
            if (llUserRess==null)
            {
                return null;
            }
            // 记录数量
            int totalCount = llUserRess.Count;
            if (totalCount == 0)
            {
                return null;
            }

            List<int> llids = new List<int>();
            // Collects the LLID of each link row. For example, links with LLID 3 and 5 give the
            // list [3, 5].
            llUserRess.ForEach(item =>
            {
                llids.Add(item.LLID);
            });

            // Dapper expands an array bound to "in @args" into one parameter per element, so [3,
            // 5] becomes LLID in (@args1, @args2).
            var sequ = @"SELECT * FROM home_Res WHERE LLID in @args";
            var content= await mySqlHelper.Connection.QueryAsync<LLRes>(sequ,new Dictionary<string, object>{{"@args",llids.ToArray()}});
            return content.ToList();
        }


        /// <summary>
        /// 通过LLID获取资源
        /// </summary>
        /// <param name="llid"></param>
        /// <returns></returns>
        public override async Task<int> GetResByLLID(int llid)
        {
            // Counts the home_Res rows with this LLID. Because LLID is the primary key, the result
            // is 0 or 1 when settings exist, and 0 also stands for missing settings.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return 0;
            }

            var sequ = @"SELECT Count(*) FROM home_Res WHERE LLID = @args";
            var count = await mySqlHelper.Connection.QueryAsync<int>(sequ, new Dictionary<string, object> { { "@args", llid } });
            return count.FirstOrDefault();
        }

        /// <summary>
        /// 添加Ress
        /// </summary>
        /// <param name="ress"></param>
        /// <returns></returns>
        public override async Task<int> AddRess(List<LLRes> ress)
        {
            // Validation is all or nothing. If any record fails a check, the method returns -1 and
            // inserts nothing from the batch.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }


            var iccids = ress.Select(x => x.ICCID).ToList();

            var imeis = ress.Select(x => x.IMEI1).Concat(ress.Select(x => x.IMEI2)).Where(x => x != null);

            // One MSID is taken per record. The list is only used for the length check below.
            var msprid = ress.Select(x => x.MSID).ToList();
            
            // Each MSID must be exactly 11 characters. A null MSID gives x?.Length == null, which
            // is not 11, so it also rejects the batch.
            if (msprid.Any(x=>x?.Length!=11))
            {
                return -1;
            }

            // Each ICCID must be 19 or 20 characters, and a null ICCID rejects the batch in the
            // same way. For example, an 18-character ICCID returns -1.
            if (iccids.Any(x => x?.Length != 19 && x?.Length != 20))
            {
                return -1;
            }

            // Nulls were filtered out of imeis above, so a missing IMEI1 or IMEI2 is accepted. Any
            // IMEI that is present must be exactly 15 characters.
            if (imeis.Any(x => x?.Length != 15))
            {
                return -1;
            }


            string sql;
            // iccids holds one entry per record, so Count is 0 only when ress is empty. In that
            // case Dapper runs the plain insert zero times and the result is 0.
            if (iccids.Count == 0)
            {
                sql =
                    "insert into home_Res(MSID,ICCID,ADSL,ADSLPWD,PHONEPWD,USIM,PHONESim,StandardIMEI,SIMLL,SIMLLCirculate,ShelfLife,BelongSupplier,BelongPackage,Description,LastModifyTime,IMEI1,IMEI2,SBModel,PhoneNumber,Kname,WifiSSID,WifiPassword,AppLoginID,AppLoginPassword,casAccountID,casAccountPassword,andriodid,plCode) value(@MSID,@ICCID,@ADSL,@ADSLPWD,@PHONEPWD,@USIM,@PHONESim,@StandardIMEI,@SIMLL,@SIMLLCirculate,@ShelfLife,@BelongSupplier,@BelongPackage,@Description,@LastModifyTime,@IMEI1,@IMEI2,@SBModel,@PhoneNumber,@Kname,@WifiSSID,@WifiPassword,@AppLoginID,@AppLoginPassword,@casAccountID,@casAccountPassword,@andriodid,@plCode)";
            }
            else
            {
                // The INSERT ... SELECT ... FROM dual WHERE NOT EXISTS form inserts a record only
                // when home_Res has no row with the same ICCID. Records whose ICCID is already
                // stored are skipped without an error.
                sql =
                    "insert into home_Res(MSID,ICCID,ADSL,ADSLPWD,PHONEPWD,USIM,PHONESim,StandardIMEI,SIMLL,SIMLLCirculate,ShelfLife,BelongSupplier,BelongPackage,Description,LastModifyTime,IMEI1,IMEI2,SBModel,PhoneNumber,Kname,WifiSSID,WifiPassword,AppLoginID,AppLoginPassword,casAccountID,casAccountPassword,andriodid,plCode) select @MSID,@ICCID,@ADSL,@ADSLPWD,@PHONEPWD,@USIM,@PHONESim,@StandardIMEI,@SIMLL,@SIMLLCirculate,@ShelfLife,@BelongSupplier,@BelongPackage,@Description,@LastModifyTime,@IMEI1,@IMEI2,@SBModel,@PhoneNumber,@Kname,@WifiSSID,@WifiPassword,@AppLoginID,@AppLoginPassword,@casAccountID,@casAccountPassword,@andriodid,@plCode from dual Where not exists (select 1 from home_Res where ICCID = @ICCID)";
            }
            // Given a list, Dapper runs the statement once per element and adds up the affected
            // rows. For example, three records where one ICCID already exists return 2.
            var result = await mySqlHelper.Connection.ExecuteAsync(sql, ress);
            return result;
        }

        /// <summary>
        /// 给用户流量卡信息
        /// </summary>
        /// <returns></returns>
        public override async Task<int> AddLLUserRess(List<LLUserRes> llids)
        {
            // Inserts every link row with no check for existing rows. A plCode already in
            // UserResTable breaks the primary key, and MySQL's exception propagates to the caller.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }


            string sql = "insert into UserResTable(" +
                         "plCode,userId,givedUserId,LLSourceType,LLStatusType,LLGivePlatformlType)" +
                         "value(@plCode,@userId,@givedUserId,@LLSourceType,@LLStatusType,@LLGivePlatformlType)";
            var result = await mySqlHelper.Connection.ExecuteAsync(sql, llids);
            return result;
        }

        /// <summary>
        /// 添加绑定
        /// </summary>
        /// <returns></returns>
        public override async Task<int> AddUserLLID(LLUserRes llUserRes)
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }


            // 查询想要添加的项中是否存在数据
            string scr = "Select Count(*) from UserResTable Where plCode = @args";
            // The existing row is found by plCode, and the result decides between an update and an
            // insert. The count and the write are two separate statements with no transaction
            // around them.
            var count = await mySqlHelper.Connection.ExecuteScalarAsync<int>(scr, new Dictionary<string, object> { { "@args", llUserRes.plCode } });

            // count is the number of UserResTable rows with this plCode, which the primary key
            // limits to 0 or 1.
            if (count != 0)
            {
                // 存在修改
                string sql =
                    "update UserResTable SET userId = @userId,givedUserId = @givedUserId,LLSourceType = @LLSourceType,LLStatusType = @LLStatusType,LLGivePlatformlType = @LLGivePlatformlType Where plCode = @plCode";
                // The update rewrites every column except the plCode key, setting each from the
                // matching property of llUserRes.
                var result = await mySqlHelper.Connection.ExecuteAsync(sql, llUserRes);
                return result;
            }
            else
            {
                string sql = "insert into UserResTable(plCode,userId,givedUserId,LLSourceType,LLStatusType,LLGivePlatformlType)" +
                                                             "value(@plCode,@userId,@givedUserId,@LLSourceType,@LLStatusType,@LLGivePlatformlType)";
                // Returns the affected-row count of whichever statement ran, or -1 when settings
                // are missing.
                var result = await mySqlHelper.Connection.ExecuteAsync(sql, llUserRes);
                return result;
            }
        }

        /// <summary>
        /// 获取用户相关流量卡信息
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <returns></returns>
        public override async Task<List<LLUserRes>> GetUserLLIDs(int userId)
        {
            // Returns an empty list when the user has no link rows, and null only when settings
            // are missing. GetRes treats both results as "no resources".
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return null;
            }


            var sql = "SELECT * FROM UserResTable WHERE userId = @args";
            var queryResult = await mySqlHelper.Connection.QueryAsync<LLUserRes>(sql, new Dictionary<string, object> {{"@args", userId}});
            return queryResult.ToList();
        }
        
        /// <summary>
        /// 获取用户相关流量卡信息
        /// </summary>
        /// <param name="llid"></param>
        /// <returns></returns>
        public override async Task<int> GetUserLLID(int llid)
        {
            // Counts the UserResTable rows whose plCode equals the given number. It returns -1
            // when settings are missing, otherwise the count.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }

            var sql = "SELECT Count(*) FROM UserResTable WHERE plCode = @args";
            var queryResult = await mySqlHelper.Connection.QueryAsync<int>(sql, new Dictionary<string, object> { { "@args", llid } });
            // The count query returns a single row, so FirstOrDefault yields that count.
            return queryResult.FirstOrDefault();
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public override async Task<int> AddOrUpdateRes(LLRes res)
        {
            // The LLID on res only decides between update and insert. The insert leaves LLID out,
            // so a new row gets its LLID from AUTO_INCREMENT whatever value res carries.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }

            // 先查询想要添加的项中是否存在数据
            string scr = "Select Count(*) from home_Res Where LLID = @args";
            var count = await mySqlHelper.Connection.ExecuteScalarAsync<int>(scr, new Dictionary<string, object> { { "@args", res.LLID } });
            
            // The update does not set PHONESim, andriodid, plCode or bindingMobile, so an existing
            // row keeps its stored values for those columns.
            if (count != 0)
            {
                // 存在修改
                string sql =
                    "update home_Res SET MSID = @MSID" +
                    ",ICCID = @ICCID" +
                    ",ADSL = @ADSL" +
                    ",ADSLPWD = @ADSLPWD" +
                    ",PHONEPWD = @PHONEPWD" +
                    ",PWON = @PHONEPWD" +
                    ",USIM = @USIM" +
                    ",StandardIMEI = @StandardIMEI" +
                    ",SIMLL = @SIMLL" +
                    ",SIMLLCirculate = @SIMLLCirculate" +
                    ",ShelfLife = @ShelfLife" +
                    ",BelongSupplier = @BelongSupplier" +
                    ",BelongPackage = @BelongPackage" +
                    ",Description = @Description" +
                    ",LastModifyTime = @LastModifyTime" +
                    ",IMEI1 = @IMEI1" +
                    ",IMEI2 = @IMEI2" +
                    ",SBModel = @SBModel" +
                    ",PhoneNumber = @PhoneNumber" +
                    ",Kname = @Kname" +
                    ",WifiSSID = @WifiSSID" +
                    ",WifiPassword=@WifiPassword" +
                    ",AppLoginID = @AppLoginID"+
                    ",AppLoginPassword = @AppLoginPassword" +
                    ",casAccountID = @casAccountID"+
                    ",casAccountPassword = @casAccountPassword"+
                    ",UC_SUID = @UC_SUID" +
                    " Where LLID = @LLID";
                var result = await mySqlHelper.Connection.ExecuteAsync(sql, res);
                return result;
            }
            else
            {
                // Unlike AddRess, this insert also writes UC_SUID and bindingMobile. It does no
                // length checks and no ICCID duplicate check.
                string sql =
                    "insert into home_Res(MSID,ICCID,ADSL,ADSLPWD,PHONEPWD,USIM,PHONESim,StandardIMEI,SIMLL,SIMLLCirculate,ShelfLife,BelongSupplier,BelongPackage,Description,LastModifyTime,IMEI1,IMEI2,SBModel,PhoneNumber,Kname,WifiSSID,WifiPassword,AppLoginID,AppLoginPassword,casAccountID,casAccountPassword,andriodid,UC_SUID,plCode,bindingMobile) value(@MSID,@ICCID,@ADSL,@ADSLPWD,@PHONEPWD,@USIM,@PHONESim,@StandardIMEI,@SIMLL,@SIMLLCirculate,@ShelfLife,@BelongSupplier,@BelongPackage,@Description,@LastModifyTime,@IMEI1,@IMEI2,@SBModel,@PhoneNumber,@Kname,@WifiSSID,@WifiPassword,@AppLoginID,@AppLoginPassword,@casAccountID,@casAccountPassword,@andriodid,@UC_SUID,@plCode,@bindingMobile)";
                var result = await mySqlHelper.Connection.ExecuteAsync(sql, res);
                return result;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public override async Task DeleteLLRes(LLRes res)
        {
            // Removes the card's link rows first and its resource rows second, both matched by
            // plCode. The two deletes are separate statements, so if the second one throws, the
            // link rows are already gone.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return;
            }

            string scr = "Delete from UserResTable Where plCode = @args";
            await mySqlHelper.Connection.ExecuteAsync(scr, new Dictionary<string, object> { { "@args", res.plCode } });
            
            string sar = "Delete from home_Res Where plCode = @args";
            // Every home_Res row that shares this plCode is deleted. A null plCode matches no
            // rows, because "= NULL" is never true in SQL.
            await mySqlHelper.Connection.ExecuteAsync(sar, new Dictionary<string, object> { { "@args", res.plCode} });
        }


        /// <summary>
        /// 添加项目
        /// </summary> 
        /// <param name="project"></param>
        /// <returns></returns>
        public override async Task<int> AddProject(ProjectDB project)
        {
            // Returns -1 when settings are missing or the projectId already exists, and otherwise
            // the number of rows inserted.
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }


            // The existence check does not filter on isDelete, so the id of a soft-deleted project
            // cannot be reused.
            string sql = @"select COUNT(*) FROM projectTable WHERE projectId = @projectId";
            int count = await mySqlHelper.Connection.ExecuteScalarAsync<int>(sql,
                new Dictionary<string, object>() { { "@projectId", project.projectId } });
            if (count != 0)
            {
                return -1;
            }
            else
            {
                // projectId is written explicitly, taken from the model instead of left to
                // AUTO_INCREMENT. isDelete is also taken from the model, so a null value makes the
                // project invisible to the two queries below.
                string sqlx =
                    @"insert into projectTable(userId,isDelete,createTime,updateLastTime,remark,projectName,projectId,hintType,actionType,courseId,adThirdPartActionType,FromPassBackType)" +
                    "value(@userId,@isDelete,@createTime,@updateLastTime,@remark,@projectName,@projectId,@hintType,@actionType,@courseId,@adThirdPartActionType,@FromPassBackType)";
                var result = await mySqlHelper.Connection.ExecuteAsync(sqlx, project);
                return result;
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public override async Task<int> DeleteProject(ProjectDB project)
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }

            // A soft delete: the row stays, and GetProjectById and GetProjectList skip it through
            // isDelete=0. The result is 0 when no project has this id.
            string sqlx =
                @"UPDATE projectTable SET isDelete = 1 WHERE projectId = @projectId";
            var result = await mySqlHelper.Connection.ExecuteAsync(sqlx,
                new Dictionary<string, object>() { { "@projectId", project.projectId } });
            return result;
        }

        /// <summary>
        /// 修改项目信息
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public override async Task<int> UpdateProject(ProjectDB project)
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return -1;
            }

            // Only six fields change: remark, projectName, hintType, actionType, courseId and
            // adThirdPartActionType. userId, isDelete, createTime, updateLastTime and
            // FromPassBackType are left as stored, and soft-deleted projects are updated too.
            string sqlx =
                @"update projectTable set remark = @remark,projectName = @projectName,hintType = @hintType,actionType = @actionType,courseId= @courseId,adThirdPartActionType = @adThirdPartActionType WHERE projectId = @projectId";
            var result = await mySqlHelper.Connection.ExecuteAsync(sqlx, project);
            return result;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public override async Task<ProjectDB> GetProjectById(string projectId)
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return null;
            }


            // projectId is the primary key, so at most one row matches. Rows whose isDelete is
            // NULL fail isDelete=0 and are left out, like deleted ones.
            string sql =
                @"SELECT * FROM projectTable WHERE isDelete=0 AND projectId = @projectId Order By createTime DESC";
            var content = await mySqlHelper.Connection.QueryAsync<ProjectDB>(sql,
                new Dictionary<string, object>() {{"@projectId", projectId}});
            // Returns null when the project is missing or deleted, or when settings are missing.
            return content.FirstOrDefault();
        }

        /// <summary>
        /// 获取项目列表
        /// </summary>
        /// <returns></returns>
        public override async Task<List<ProjectDB>> GetProjectList(int userid)
        {
            MySqlHelper mySqlHelper = GetMySqlHelper();
            if (mySqlHelper == null)
            {
                return null;
            }


            // Lists the user's projects that are not deleted, newest createTime first. MySQL sorts
            // NULL below every value, so under DESC rows with no createTime come last.
            string sql =
                @"SELECT * FROM projectTable WHERE isDelete=0 AND userId = @userId Order By createTime DESC";
            var content = await mySqlHelper.Connection.QueryAsync<ProjectDB>(sql,
                new Dictionary<string, object>() {{"@userId", userid}});
            // Returns an empty list when the user has no such projects, and null only when
            // settings are missing.
            return content.ToList();
        }
    }
}
