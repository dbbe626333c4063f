/*
 * Stores and reads resource records, their image records and inspiration-online relation records
 * in SQLite files, and locates or merges those files on a given disk. The constructor fixes a
 * database folder, and the disk checks and path lookup reuse that folder's path below the drive
 * root on whichever disk they are given. Each data method opens its own SQLiteHelper for the path
 * it is given or the DbFilePath carried by the record, and disposes it in a using block. Most
 * methods run that work inside Task.Run. The record's ResType picks one of three column layouts,
 * and any other value throws. Write methods report failure as false or as a status string after
 * logging, rather than letting the exception reach the caller.
 */
using PelneZa;
using LocalManagement.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// isRelated picks one of two fixed subfolder names under a data folder on drive E, so each
        /// instance is tied to a single database folder for its lifetime; ResRelDir starts as the
        /// Resource subfolder of that choice.
        /// </summary>
        public PersonalMyAddDbUtil(bool isRelated)
        {
            var dataDisk = @"E:\jaltemex-相关数据";
            _relDir = Path.Combine(dataDisk, isRelated ? "jaltemex-嵌套数据库" : "jaltemex-本地数据库");
            ResRelDir = Path.Combine(_relDir, "Resource");
        }

        /// <summary>
        /// Full path of the chosen database folder, set only in the constructor; IsExistDbFile
        /// strips its drive root to look for the same folder on another disk, and GetDbFilePath
        /// hands it to the path lookup.
        /// </summary>
        private readonly string _relDir;
        private string _resRelDir;
        /// <summary>
        /// Public setter, so a caller can replace the Resource path the constructor derived;
        /// nothing else in this class reads it.
        /// </summary>
        public string ResRelDir { get => _resRelDir; set => _resRelDir = value; }

        /// <summary>
        /// Returns true only when the computed folder exists and holds at least one .db file; a
        /// missing folder or any exception (bad disk name, access denied) gives false, the latter
        /// after logging.
        /// </summary>
        public bool IsExistDbFile(string diskName)
        {
            try
            {
                // The folder checked is diskName and _relDir without its root, joined with a
                // backslash. Only *.db files directly inside it count; subfolders are not searched.
                var resRelDirPath = $@"{diskName}\{_relDir.Substring(Path.GetPathRoot(_relDir).Length)}";
                // Checking existence first avoids the DirectoryNotFoundException that GetFiles
                // would throw and lets the common "no folder" case return false without a log
                // entry.
                if (!Directory.Exists(resRelDirPath))
                    return false;
                var dbFileList = Directory.GetFiles(resRelDirPath, "*.db").ToList();
                if (dbFileList.Any())
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers cannot tell an error from "no
                // database here".
                LogHelper.ErrorFormat("【IsExistDbFile】发生错误", ex);
                return false;
            }
        }

        /// <summary>
        /// A new ResourceRegister is created on every call; the disk name, this instance's folder
        /// and the verify flag are passed straight through and its result is returned unchanged.
        /// </summary>
        public async Task<string> GetDbFilePath(string diskName, bool isVerify)
        {
            var resUtil = new ResourceRegister();
            var dbPath = await resUtil.GetMyDbFilePathAsync(diskName, _relDir, isVerify);
            return dbPath;
        }

        /// <summary>
        /// Selects every column of the resource table for rows whose user-id column equals userId,
        /// passed in as text; all resource types come back together as LocalRes objects.
        /// </summary>
        public async Task<List<LocalRes>> GetLocalResByUserId(string dbPath, int userId)
        {
            return await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {
                    var query = SqlMyAdd.From(LocalResReflection.TableName)
                        .Where(DataBaseConst.ColumnUserId, userId + "");
                    var localResList = sh.Query<LocalRes>(query.ToSql());
                    return localResList;
                }
            });
        }

        /// <summary>
        /// The single ? placeholder is bound to userId as text; FindCount's result is narrowed with
        /// an int cast before returning.
        /// </summary>
        public async Task<int> GetCountByUserId(string dbPath, int userId)
        {
            return await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {
                    var query = $"SELECT Count(*) FROM {LocalResReflection.TableName} WHERE  {DataBaseConst.ColumnUserId}=?;";
                    var count = sh.FindCount(query, userId + "");
                    return (int)count;
                }
            });
        }

        /// <summary>
        /// field is inserted into the SQL text as written, so it must be a column name or
        /// expression valid for this table; resType 0 means "no type filter".
        /// </summary>
        public async Task<List<T>> GetFieldByUserId<T>(string dbPath, int userId, int resType, string field)
        {
            return await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {

                    // The type condition and its placeholder are added only when resType is
                    // non-zero, so the number of ? marks always matches the values passed below.
                    var query = $"SELECT {field} FROM {LocalResReflection.TableName} WHERE {DataBaseConst.ColumnUserId}=?"
                        + (resType == 0 ? "" : $" AND {DataBaseConst.ResType}=?") + ";";
                    // Both values travel as one comma-joined string in placeholder order: userId 5
                    // with resType 2 gives "5,2", and with resType 0 just "5".
                    var resList = sh.Query<T>(query, userId + (resType == 0 ? "" : "," + resType));
                    return resList;
                }
            });
        }

        /// <summary>
        /// Rereads one record by Id from the database named in its DbFilePath and returns the first
        /// row mapped to the subclass matching ResType, or null when the Id is not found.
        /// </summary>
        public async Task<LocalRes> GetNewestLocalRes(LocalRes resInfo)
        {
            return await Task.Run(() =>
            {
                LocalRes localRes;
                var dbPath = resInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {
                    var id = resInfo.Id;
                    int resType = resInfo.ResType;
                    // Each branch requests only its type's own content columns, so the returned
                    // object is filled from those columns alone.
                    if (resType == LocalResReflection.resTypeSK)
                    {
                        var query = SqlMyAdd.From(LocalResReflection.TableName)
                            .Where(DataBaseConst.ColumnId, id)
                            .Select(SkillInfoReflection.ColumnName, SkillInfoReflection.ColumnAge, SkillInfoReflection.ColumnGroup, SkillInfoReflection.ColumnOccupation, SkillInfoReflection.ColumnWiki, SkillInfoReflection.ColumnBackStory);
                        localRes = sh.Query<SkillInfo>(query.ToSql()).FirstOrDefault();
                    }
                    else if (resType == LocalResReflection.resTypeIN)
                    {
                        var query = SqlMyAdd.From(LocalResReflection.TableName)
                            .Where(DataBaseConst.ColumnId, id)
                            .Select(InspirationInfoReflection.ColumnName);
                        localRes = sh.Query<InspirationInfo>(query.ToSql()).FirstOrDefault();
                    }
                    else if (resType == LocalResReflection.resTypeSC)
                    {
                        var query = SqlMyAdd.From(LocalResReflection.TableName)
                            .Where(DataBaseConst.ColumnId, id)
                            .Select(StoryInfoReflection.ColumnName, StoryInfoReflection.ColumnStory);
                        localRes = sh.Query<StoryInfo>(query.ToSql()).FirstOrDefault();
                    }
                    else
                    {
                        // No catch in this method, so an unsupported ResType faults the returned
                        // task and the awaiting caller receives the exception.
                        throw new Exception("该类型尚未支持");
                    }
                    return localRes;
                }
            });
        }

        /// <summary>
        /// 保存资源
        /// </summary>
        /// <returns></returns>
        public async Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath = null)
        {
            // Saving takes two steps in order: the SQL produced by CaChe2SQL runs first, then the
            // column/value pairs it produced are inserted as one row of the resource table through
            // a transaction. Success needs both steps to report more than zero rows; otherwise, or
            // on any exception, the failure string is returned.
            return await Task.Run(() =>
            {
                // A null dbFilePath falls back to the path the record carries, which lets the
                // caller write a record into a different database file than the one it came from.
                if (dbFilePath == null)
                {
                    dbFilePath = resInfo.DbFilePath;
                }
                using (SQLiteHelper sh = new SQLiteHelper(dbFilePath))
                {
                    try
                    {
                        int resType = resInfo.ResType;
                        string sql;
                        List<SqlMyAdd> inserList;
                        // The branch is chosen by the ResType value, not the object's class; the
                        // as casts give null if the object is not the matching subclass.
                        if (resType == LocalResReflection.resTypeSK)
                        {
                            var ski = resInfo as SkillInfo;
                            CaChe2SQL(ski, out sql, out inserList);
                        }
                        else if (resType == LocalResReflection.resTypeIN)
                        {
                            var ii = resInfo as InspirationInfo;
                            CaChe2SQL(ii, out sql, out inserList);
                        }
                        else if (resType == LocalResReflection.resTypeSC)
                        {
                            var si = resInfo as StoryInfo;
                            CaChe2SQL(si, out sql, out inserList);
                        }
                        else
                        {
                            throw new Exception("当前类型尚未支持");
                        }
                        // A result of zero or less stops before the transaction step, and the SQL
                        // text is logged as the exception message to show which statement failed.
                        int x = sh.ExecuteSQL(sql);
                        if (x <= 0)
                        {
                            LogHelper.ErrorFormat("插入sql语句执行失败", new Exception(sql));
                            return "保存失败";
                        }
                        // Column names (Left) and values (Right) are taken from the same list in
                        // the same order, so each value stays aligned with its column in the
                        // single row inserted below.
                        var dictValueList = inserList.Select(x => x.Right).ToList();
                        // The transaction gets exactly one row of values; x now holds the
                        // transaction's result and no longer the first statement's.
                        x = sh.ExecuteTransaction2($"{LocalResReflection.TableName}", inserList.Select(x => x.Left).ToList(), new List<List<string>>() { dictValueList });
                        if (x <= 0)
                        {
                            LogHelper.ErrorFormat("事务执行失败", new Exception(x + ""));
                            return "保存失败";
                        }
                        else
                        {
                            return "保存成功";
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("【AddLocalRes】发生错误", ex);
                        return "保存失败";
                    }
                }
            });
        }

        /// <summary>
        /// Deletes every row in the resource table whose Id column equals resInfo.Id from the
        /// record's own database; true only when at least one row was removed, false when nothing
        /// matched or an error was logged.
        /// </summary>
        public async Task<bool> DeleteLocalRes(LocalRes resInfo)
        {
            return await Task.Run(() =>
            {
                var path = resInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(path))
                {
                    try
                    {
                        using (var qb = sh.CreateQueryBuilder(LocalResReflection.TableName))
                        {
                            qb.Where()._OP(
                                (item) => item.Compare(GlobalConstant.ColumnId, "=", resInfo.Id)
                            );
                            int x = qb.ExecuteDelete();
                            if (x > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("删除本地资源失败", ex);
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Builds a column-to-text map for the record's type and updates the row whose Id matches.
        /// Non-string fields are turned to text with +"", so a SyncStatus of 1 is written as "1".
        /// Returns the success string when a row changed, the failure string when no row matched,
        /// and a message with the exception text on any error, including an unsupported type.
        /// </summary>
        public async Task<string> UpdateLocalRes(LocalRes resInfo)
        {
            return await Task.Run(() =>
            {
                var path = resInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(path))
                {
                    try
                    {
                        using (var qb = sh.CreateQueryBuilder(LocalResReflection.TableName))
                        {
                            Dictionary<string, string> sql;
                            if (resInfo.ResType == LocalResReflection.resTypeSK)
                            {
                                var si = resInfo as SkillInfo;
                                sql = new Dictionary<string, string>()
                                {
                                    [DataBaseConst.ColumnIsDelete] = si.IsDelete+"",
                                    [DataBaseConst.ColumnSyncStatus] = si.SyncStatus+"",
                                    [DataBaseConst.ColumnSyncTime] = si.SyncTime+"",
                                    [DataBaseConst.ColumnSyncType] = si.SyncType+"",
                                    [DataBaseConst.ColumnRelSkillId] = si.RelSkillId+"",
                                    [DataBaseConst.ColumnRelStoryId] = si.RelStoryId+"",
                                    [DataBaseConst.ColumnName] = si.Name,
                                    [DataBaseConst.ColumnAge] = si.Age,
                                    [DataBaseConst.ColumnGroup] = si.Group,
                                    [DataBaseConst.ColumnOccupation] = si.Occupation,
                                    [DataBaseConst.ColumnWiki] = si.Wiki,
                                    [DataBaseConst.ColumnBackStory] = si.BackStory,
                                };
                            }
                            else if (resInfo.ResType == LocalResReflection.resTypeIN)
                            {
                                // Only this inspiration branch also writes the UUID key column;
                                // the other two layouts leave that column untouched.
                                var ii = resInfo as InspirationInfo;
                                sql = new Dictionary<string, string>()
                                {
                                    [DataBaseConst.ColumnIsDelete] = ii.IsDelete+"",
                                    [DataBaseConst.ColumnSyncStatus] = ii.SyncStatus+"",
                                    [DataBaseConst.ColumnSyncTime] = ii.SyncTime+"",
                                    [DataBaseConst.ColumnSyncType] = ii.SyncType+"",
                                    [DataBaseConst.ColumnUUIDKey] = ii.UuidKey+"",
                                    [DataBaseConst.ColumnRelSkillId] = ii.RelSkillId+"",
                                    [DataBaseConst.ColumnRelStoryId] = ii.RelStoryId+"",
                                    [DataBaseConst.ColumnName] = ii.Name,
                                };
                            }
                            else if (resInfo.ResType == LocalResReflection.resTypeSC)
                            {
                                var si = resInfo as StoryInfo;
                                sql = new Dictionary<string, string>()
                                    {
                                        [DataBaseConst.ColumnIsDelete] = si.IsDelete+"",
                                        [DataBaseConst.ColumnSyncStatus] = si.SyncStatus+"",
                                        [DataBaseConst.ColumnSyncTime] = si.SyncTime+"",
                                        [DataBaseConst.ColumnSyncType] = si.SyncType+"",
                                        [DataBaseConst.ColumnRelSkillId] = si.RelSkillId+"",
                                        [DataBaseConst.ColumnRelStoryId] = si.RelStoryId+"",
                                        [DataBaseConst.ColumnName] = si.Name,
                                        [DataBaseConst.ColumnStory] = si.Story,
                                    };
                            }
                            else
                            {
                                throw new Exception("当前类型尚未支持");
                            }
                            // The Id is bound as the single parameter of the where clause, and the
                            // result is the number of rows changed.
                            int x = qb.Update(sh, sql, $"{GlobalConstant.ColumnId}=?", new List<string> { resInfo.Id });
                            if (x > 0)
                            {
                                return "保存成功";
                            }
                            else
                            {
                                return "保存失败";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("【UpdateLocalRes】发生异常", ex);
                        return "异常:" + ex.Message;
                    }
                }
            });
        }

        /// <summary>
        /// Returns every row of the image table in the given file, with no filter on resource, user
        /// or delete flags.
        /// </summary>
        public async Task<List<LocalResImg>> GetLocalResImageByDb(string dbFilePath)
        {
            return await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbFilePath))
                {
                    var query = SqlMyAdd.From(LocalResImgReflection.TableName);
                    var localResList = sh.Query<LocalResImg>(query.ToSql());
                    return localResList;
                }
            });
        }

        /// <summary>
        /// Returns the image rows of one resource, matched by ResId against the resource's Id, read
        /// from the database named in the resource's DbFilePath.
        /// </summary>
        public async Task<List<LocalResImg>> GetNewestLocalResImage(LocalRes resInfo)
        {
            return await Task.Run(() =>
            {
                var dbPath = resInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {
                    var query = SqlMyAdd.From(LocalResImgReflection.TableName)
                        .Where(LocalResImgReflection.ColumnResId, resInfo.Id);
                    var localImageList = sh.Query<LocalResImg>(query.ToSql());
                    return localImageList;
                }
            });
        }

        /// <summary>
        /// Inserts one image row into the given file with all listed columns. SyncTime is written
        /// as it is, and the numeric and flag fields go through +"". Returns true when the insert
        /// reports a row, and false otherwise or after logging an exception.
        /// </summary>
        public async Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath)
        {
            return await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbFilePath))
                {
                    try
                    {
                        using (var qb = sh.CreateQueryBuilder(LocalResImgReflection.TableName))
                        {
                            Dictionary<string, string> sql = new Dictionary<string, string>()
                            {
                                [LocalResImgReflection.ColumnId] = imageInfo.Id,
                                [LocalResImgReflection.ColumnImageFileName] = imageInfo.ImageFileName,
                                [LocalResImgReflection.ColumnOriginFilePath] = imageInfo.OriginFilePath,
                                [LocalResImgReflection.ColumnDelete] = imageInfo.DeleteTag+"",
                                [LocalResImgReflection.ColumnResId] = imageInfo.ResId,
                                [DataBaseConst.ColumnRelTableName] = imageInfo.RelTableName,
                                [DataBaseConst.ColumnIsDelete] = imageInfo.IsDelete+"",
                                [DataBaseConst.ColumnSyncStatus] = imageInfo.SyncStatus+"",
                                [DataBaseConst.ColumnSyncTime] = imageInfo.SyncTime,
                                [DataBaseConst.ColumnSyncType] = imageInfo.SyncType+"",
                            };
                            int x = qb.Insert(sh, sql);
                            if (x > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("【AddLocalResImage】失败", ex);
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// With imageId null, deletes the resource's image rows whose original file path equals
        /// resInfo.OriginFilePath; with an imageId, deletes only the row with that Id under the
        /// same resource.
        /// </summary>
        public async Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = null)
        {
            return await Task.Run(() =>
            {
                var path = resInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(path))
                {
                    try
                    {
                        using (var qb = sh.CreateQueryBuilder(LocalResImgReflection.TableName))
                        {
                            // Both the column and the value of the inner comparison switch on
                            // imageId. For example, resInfo.Id "r1" and imageId "i9" give ResId =
                            // "r1" AND Id = "i9".
                            qb._OP(
                                (term) => term.Compare(LocalResImgReflection.ColumnResId, "=", resInfo.Id)
                                    .And(
                                    (innerTerm) => innerTerm.Compare(imageId == null ? LocalResImgReflection.ColumnOriginFilePath : GlobalConstant.ColumnId, "=", imageId == null ? resInfo.OriginFilePath : imageId)
                                    )
                            );

                            int x = qb.ExecuteDelete();
                            if (x > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("【DeleteLocalResImages】删除本地资源失败", ex);
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Rewrites every listed column of one image row, located by its current Id in the database
        /// named in the image's DbFilePath; true only when a row changed.
        /// </summary>
        public async Task<bool> UpdateLocalResImage(LocalResImg imageInfo)
        {
            return await Task.Run(() =>
            {
                var path = imageInfo.DbFilePath;
                using (SQLiteHelper sh = new SQLiteHelper(path))
                {
                    try
                    {
                        using (var qb = sh.CreateQueryBuilder(LocalResImgReflection.TableName))
                        {
                            //硬要改的化直接一次性修改所有相关image还麻烦
                            Dictionary<string, string> sql = new Dictionary<string, string>()
                            {
                                [LocalResImgReflection.ColumnId] = imageInfo.Id,
                                [LocalResImgReflection.ColumnImageFileName] = imageInfo.ImageFileName,
                                [LocalResImgReflection.ColumnOriginFilePath] = imageInfo.OriginFilePath,
                                [LocalResImgReflection.ColumnDelete] = imageInfo.DeleteTag+"",
                                [LocalResImgReflection.ColumnResId] = imageInfo.ResId,
                                [DataBaseConst.ColumnRelTableName] = imageInfo.RelTableName,
                                [DataBaseConst.ColumnIsDelete] = imageInfo.IsDelete+"",
                                [DataBaseConst.ColumnSyncStatus] = imageInfo.SyncStatus+"",
                                [DataBaseConst.ColumnSyncTime] = imageInfo.SyncTime,
                                [DataBaseConst.ColumnSyncType] = imageInfo.SyncType+"",
                            };
                            int x = qb.Update(sh, sql, $"{GlobalConstant.ColumnId}=?", new List<string> { imageInfo.Id });
                            if (x > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorFormat("【UpdateLocalResImage】发生异常", ex);
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Gathers the .db entries of resDbDir, oldest last-write time first, and passes that list
        /// to SqlMyAdd.MergeDbFile; the path it returns is passed back. A missing directory yields
        /// an empty string without any merge.
        /// </summary>
        public async Task<string> VerifyAndMergeDataBase(string resDbDir, bool isVerify)
        {
            return await Task.Run(() =>
            {
                if (Directory.Exists(resDbDir))
                {
                    // Ordering by LastWriteTime fixes the merge order: if a.db was written before
                    // b.db, the list is [a, b] whatever their names.
                    var sqlList = new DirectoryInfo(resDbDir).GetFileSystemInfos("*.db").OrderBy(x => x.LastWriteTime).Select(x => x.FullName).ToList();
                    //一个一个汇总过来
                    Stopwatch sw = new Stopwatch();
                    sw.Restart();
                    var newDbPath = SqlMyAdd.MergeDbFile(sqlList, isVerify);
                    sw.Stop();
                    // The elapsed merge time goes to the error log, so it appears in the log even
                    // on success.
                    LogHelper.ErrorFormat($"数据库合并完毕，end,耗时:{sw.Elapsed}");
                    return newDbPath;
                }
                else
                {
                    return "";
                }
            });
        }

        /// <summary>
        /// The table check runs on the calling thread with no await, so the returned task is
        /// already finished when the caller gets it.
        /// </summary>
        public async Task<string> EnsureTableExist(string dbPath)
        {
            Stopwatch sw = new Stopwatch();
            string dbFilePath;
            try
            {
                sw.Restart();
                //在原本的基础上加个表,资源转招募时为了能同步导致的
                dbFilePath = ResRegisHelper.EnsureSplitVerifyTable(dbPath, true, true);
            }
            catch (Exception ex)
            {
                // Rethrowing sends the exception to the caller, while the finally block still
                // stops the timer and logs first.
                throw ex;
            }
            finally
            {
                sw.Stop();
                // Logged whether or not the call succeeded, with the input path rather than the
                // returned one.
                LogHelper.ErrorFormat("【EnsureSplitVerifyTable】创建intvf和intvr,dbFilePath:" + dbPath + ",耗时:" + sw.Elapsed);
            }
            return dbFilePath;
        }



        public async Task AddNewFields(string dbPath)
        {
            await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {


                }
            });
        }

        /// <summary>
        /// Reads the resource rows of inspiration type into SkillInfo objects and gathers the
        /// distinct GUIDs named on either side of the relation table.
        /// </summary>
        public async Task VerifyAllFields(string dbPath)
        {
            await Task.Run(() =>
            {
                using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                {
                    using (var qb = sh.CreateQueryBuilder(LocalResReflection.TableName))
                    {
                        // The type value is compared as text, matching how the other methods pass
                        // typed values as strings.
                        var data = qb.Where()._OP(
                            w => w.Compare(LocalResReflection.ResType, "=", LocalResReflection.resTypeIN+"")
                        ).ToDataTable();

                        List<SkillInfo> skList = new List<SkillInfo>();
                        foreach (System.Data.DataRow row in data.Rows)
                        {
                            // A DBNull Id becomes an empty string through +"", because DBNull
                            // converts to empty text.
                            var id = row[LocalResReflection.ColumnId] + "";
                            var skill = new SkillInfo()
                            {
                                Id = id,
                                Name = row[InspirationInfoReflection.ColumnName]+"",
                                UserId = (int)(row[GlobalConstant.ColumnUserId]),
                                RelTableName = row[DataBaseConst.ColumnRelTableName]+"",
                            };
                            skList.Add(skill);
                        }

                        var relIIList = sh.Query<IIRelection>(SqlMyAdd.From(IIRelection.TableName).ToSql());
                        List<string> eqRelIIGUID = new List<string>();
                        foreach (var rel in relIIList)
                        {
                            eqRelIIGUID.Add(rel.IiGUID1);
                            eqRelIIGUID.Add(rel.IiGUID2);
                        }
                        // A GUID can appear in several relation rows and on either side of a pair,
                        // so duplicates are removed after both sides are added.
                        eqRelIIGUID = eqRelIIGUID.Distinct().ToList();
                    }
                }
            });
        }

        public async Task<int> GetResDragDropCount(string resId)
        {
            return 0;
        }

        /// <summary>
        /// Runs the action at once on the current thread with no wrapping, so any exception goes
        /// straight to the caller.
        /// </summary>
        public void NasExecute(Action action)
        {
            action.Invoke();
        }

        /// <summary>
        /// Same as the Action form, but passes back the function's value unchanged.
        /// </summary>
        public T NasExecute<T>(Func<T> func)
        {
            return func.Invoke();
        }

        /// <summary>
        /// Runs synchronously on the caller's thread despite the async signature, and returns every
        /// relation row in the given file.
        /// </summary>
        public async Task<List<LocalInspirationOnlineRel>> GetInspirationOnlineRelList(string dbPath)
        {
            using (SQLiteHelper sh = new SQLiteHelper(dbPath))
            {
                var query = SqlMyAdd.From(LocalInspirationOnlineRelReflection.TableName);
                var localInspirationOnlineRelList = sh.Query<LocalInspirationOnlineRel>(query.ToSql());
                return localInspirationOnlineRelList;
            }
        }

        /// <summary>
        /// Inserts one inspiration-online relation row into the relation database for a disk. A
        /// null disk is replaced by the root of relInfo.ResDir. A failure to resolve the database
        /// path is caught by the outer handler and logged separately from an insert failure; both
        /// return false.
        /// </summary>
        public async Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk)
        {
            if (disk == null)
            {
                // The disk comes from the relation's own directory, so the row lands in the
                // relation database of the disk holding that resource.
                disk = DiskUtil.GetAssignPathRoot(relInfo.ResDir);
            }
            string dbPath;
            try
            {
                // Resolving the path sits outside Task.Run so its errors reach the outer catch,
                // which logs them as a path error.
                dbPath = resHelper.GetOnlineRelDbPathByDisk(disk);
                return await Task.Run(() =>
                {
                    using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                    {
                        try
                        {
                            using (var qb = sh.CreateQueryBuilder(LocalInspirationOnlineRelReflection.TableName))
                            {
                                Dictionary<string, string> sql = new Dictionary<string, string>()
                                {
                                    [LocalInspirationOnlineRelReflection.ColumnMyResId] = relInfo.MyResId,
                                    [LocalInspirationOnlineRelReflection.ColumnResDir] = relInfo.ResDir,
                                    [LocalInspirationOnlineRelReflection.ColumnSourceResDir] = relInfo.SourceResDir,
                                    [LocalInspirationOnlineRelReflection.ColumnSourceResName] = relInfo.SourceResName,
                                    [LocalInspirationOnlineRelReflection.ColumnJsonData] = relInfo.JsonData+"",

                                    [DataBaseConst.ColumnIsDelete] = relInfo.IsDelete+"",
                                    [DataBaseConst.ColumnSyncStatus] = relInfo.SyncStatus+"",
                                    [DataBaseConst.ColumnSyncTime] = relInfo.SyncTime,
                                    [DataBaseConst.ColumnSyncType] = relInfo.SyncType+"",
                                };
                                // true only when the insert reports a row; JsonData goes through
                                // +"", so a null value is stored as an empty string.
                                int x = qb.Insert(sh, sql);
                                if (x > 0)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.ErrorFormat("【AddInspirationOnlineRel】失败", ex);
                            return false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.ErrorFormat("获取在线嵌套数据库同步文件路径错误", ex);
                return false;
            }
        }

        /// <summary>
        /// Removes all relation rows whose MyResId equals resId in the relation database of the
        /// given disk; true when at least one row went.
        /// </summary>
        public async Task<bool> DeleteInspirationOnlineRel(string disk, string resId)
        {
            string dbPath;
            try
            {
                dbPath = resHelper.GetOnlineRelDbPathByDisk(disk);
                return await Task.Run(() =>
                {
                    using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                    {
                        try
                        {
                            using (var qb = sh.CreateQueryBuilder(LocalInspirationOnlineRelReflection.TableName))
                            {
                                qb.Where()._OP(
                                    (item) => item.Compare(LocalInspirationOnlineRelReflection.ColumnMyResId, "=", resId)
                                );
                                int x = qb.ExecuteDelete();
                                if (x > 0)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.ErrorFormat("【DeleteInspirationOnlineRel】删除本地资源失败", ex);
                            return false;
                        }
                    }
                });

            }
            catch (Exception ex)
            {
                LogHelper.ErrorFormat("获取在线嵌套数据库同步文件路径错误", ex);
                return false;
            }
        }

        /// <summary>
        /// Sets SyncTime on all relation rows whose MyResId equals resId, in the relation database
        /// found for the disk; true when any row changed.
        /// </summary>
        public async Task<bool> UpdateInspirationOnlineRel(string disk, string resId, string syncTime)
        {
            string dbPath;
            try
            {
                dbPath = resHelper.GetOnlineRelDbPathByDisk(disk);
                return await Task.Run(() =>
                {
                    using (SQLiteHelper sh = new SQLiteHelper(dbPath))
                    {
                        try
                        {
                            //重灵感改变相关的资源，所以这里要改绕过变成一条一条的更新变成
                            var sql = $"update {LocalInspirationOnlineRelReflection.TableName} set {DataBaseConst.ColumnSyncTime} =? where {LocalInspirationOnlineRelReflection.ColumnMyResId}=?";
                            // The list order must follow the ? marks in the statement: syncTime
                            // binds to the SET placeholder and resId to the WHERE placeholder.
                            int x = sh.ExecuteSQLAsRes(sql, new List<string> { syncTime, resId });
                            if (x > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.ErrorFormat("【UpdateInspirationOnlineRel】发生异常", ex);
                            return false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.ErrorFormat("获取在线嵌套数据库同步文件路径错误", ex);
                return false;
            }
        }
    }
}
