/*
 * Stores resource records (LocalRes) and their images (LocalResImg) in a SQLite file. The file is
 * found through a device.json at the top of the Windows disk, or in a first-level folder of that
 * disk's root. Most methods accept or resolve the file path through GetDbFilePathInternal and then
 * open a fresh SQLiteHelper for the call. VerifyAndMergeDataBase scans the database files under a
 * resource directory. It either returns one whose UserId matches the local file, or copies rows
 * missing locally through AddLocalRes. EnsureTableExist, AddNewFields and VerifyAllFields create
 * tables and add the columns listed by FieldMgrHelper. The constructor sets the shared directory
 * fields that later calls read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Aliyun.OSS;
using PelneZa;
using Newtonsoft.Json;
using static LocalManagement.Constant.MyPubConst;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        /// <summary>
        /// MyDir joined with DbFileDirName, or an empty string when MyDir is empty; exposed
        /// read-only through DataBaseFileDir.
        /// </summary>
        private readonly string dataBaseFileDir;

        public EnterpriseMyAddSqLiteDb()
        {
            // With no MyDir both directories become empty strings, so UrlCombine with ResRelDir
            // later starts from an empty prefix.
            if (string.IsNullOrEmpty(MyDir))
            {
                dataBaseFileDir = "";
                ResRelDir = "";
                return;
            }
            dataBaseFileDir = UrlCombine(MyDir, DbFileDirName);
            resRelDir = UrlCombine(MyDir, ResRelDirName);
        }

        public string DataBaseFileDir => dataBaseFileDir;

        /// <summary>
        /// Serves two roles: it is the directory whose database files are merged during a verifying
        /// lookup, and it is the prefix of the RelativePath that AddLocalRes assigns.
        /// </summary>
        private string resRelDir;
        public string ResRelDir
        {
            get => resRelDir;
            set => resRelDir = value;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null input returns null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// The personal store gives its own file (made on first use). The enterprise store
        /// returns null when device.json is not at the top of the Windows disk, empty when no
        /// database file is found, otherwise a path. The verify branch calls VerifyAndMergeDataBase
        /// with isVerify false, and that method calls back here with false, so the two do not loop.
        /// </summary>
        private async Task<string> GetDbFilePathInternal(bool isVerify)
        {
            if (personalDir != null)
            {
                return await GetPersonalDbFilePath();
            }
            var disk = OsCheckHelper.GetWindowsDisk();
            // Only the top level of the Windows disk is searched; the File.Exists check guards the
            // first hit before its folder is used.
            var files = Directory.GetFiles(disk, "device.json", SearchOption.TopDirectoryOnly);
            if ((files.Length > 0) && File.Exists(files[0]))
            {
                var diskName = Path.GetDirectoryName(files[0]);
                // The expected database lives at the folder holding device.json, then
                // DbFileDirName, then DbFileName.
                var dbPath = UrlCombine(diskName, DbFileDirName, DbFileName);
                if (isVerify)
                {
                    return await VerifyAndMergeDataBase(resRelDir, false);
                }
                else
                {
                    if (File.Exists(dbPath))
                    {
                        return dbPath;
                    }
                    else
                    {
                        // Fallback when the expected file is missing: each first-level folder of
                        // the drive root is checked for its own device.json plus database file,
                        // and every hit is collected.
                        var info = new DirectoryInfo(disk);
                        var diskRoot = info.Root.FullName;
                        var folderList = Directory.GetDirectories(diskRoot);
                        var totalList = new List<string>();
                        foreach (var f in folderList)
                        {
                            var newFiles = Directory.GetFiles(f, "device.json", SearchOption.TopDirectoryOnly);
                            if ((newFiles.Length > 0) && File.Exists(newFiles[0]))
                            {
                                var diskPath = Path.GetDirectoryName(newFiles[0]);
                                var newDbPath = UrlCombine(diskPath, DbFileDirName, DbFileName);
                                if (File.Exists(newDbPath))
                                {
                                    totalList.Add(newDbPath);
                                }
                            }
                        }
                        if (totalList.Count > 0)
                        {
                            // Descending ticks put the latest written file first. With write
                            // times of 100 and 200 ticks, the 200-tick file is returned.
                            totalList = totalList.OrderByDescending(t => new FileInfo(t).LastWriteTime.Ticks).ToList();
                            return totalList[0];
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the path through the same non-personal or personal lookup used by every other
        /// method here, with isVerify chosen by the caller.
        /// </summary>
        public Task<string> GetDbFilePath(string diskName, bool isVerify)
        {
            return GetDbFilePathInternal(isVerify);
        }

        public async Task<List<LocalRes>> GetLocalResByUserId(string dbPath, int userId)
        {
            var path = dbPath;
            if (string.IsNullOrEmpty(path))
            {
                path = await GetDbFilePathInternal(false);
            }
            var db = new SQLiteHelper(path);
            // Keeps the user's rows whose DataStatus is 0, Ignore or null, newest CreateDate
            // first; userId is an int, so it is interpolated without quoting.
            return await db.FindListByWhereAsync<LocalRes>($"CreateUserId = {userId} and (DataStatus == 0 or DataStatus == {(int)DataStatusEnum.Ignore} or DataStatus is null)", "CreateDate DESC");
        }

        public async Task<int> GetCountByUserId(string dbPath, int userId)
        {
            var path = dbPath;
            if (string.IsNullOrEmpty(path))
            {
                path = await GetDbFilePathInternal(false);
            }
            var db = new SQLiteHelper(path);
            // Tables are created first, so a freshly found file with no tables is counted against
            // newly created ones.
            await EnsureTableExist(path);
            return await db.CountAsync<LocalRes>($"CreateUserId = {userId} and (DataStatus == 0 or DataStatus == {(int)DataStatusEnum.Ignore} or DataStatus is null)");
        }

        public async Task<List<T>> GetFieldByUserId<T>(string dbPath, int userId, int resType, string field)
        {
            var path = dbPath;
            if (string.IsNullOrEmpty(path))
            {
                path = await GetDbFilePathInternal(false);
            }
            var db = new SQLiteHelper(path);
            // Same status filter as GetLocalResByUserId, narrowed by ResType; only the named
            // column is read back and returned as values of T.
            return await db.FindFieldListByWhereAsync<LocalRes, T>($"CreateUserId = {userId} and ResType = {resType} and (DataStatus == 0 or DataStatus == {(int)DataStatusEnum.Ignore} or DataStatus is null)", field);
        }

        public async Task<LocalRes> GetNewestLocalRes(LocalRes resInfo)
        {
            var path = await GetDbFilePathInternal(false);
            var db = new SQLiteHelper(path);
            // Several rows may share an Id; the one with the latest ModifyDate wins, and on a tie
            // the first in returned order is kept, e.g. dates 5, 9, 9 give the first row dated 9.
            var list = await db.FindListByWhereAsync<LocalRes>($"Id == '{EscapeSqlValue(resInfo.Id)}'");
            if (list != null && list.Count > 0)
            {
                var modifyDate = list.Max(t => t.ModifyDate);
                var query = list.Where(t => t.ModifyDate == modifyDate).ToList();
                if (query != null && query.Count > 0)
                {
                    return query.FirstOrDefault();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public async Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath = null)
        {
            var resultPath = "";
            // Only a null path triggers a verifying lookup, which also merges the resource
            // databases before the insert; an empty string is passed through as is.
            var path = dbFilePath ?? await GetDbFilePathInternal(true);
            using (var db = new SQLiteHelper(path))
            {
                // A positive count means the row was stored; otherwise the method returns an empty
                // string and leaves RelativePath unchanged.
                var saveRes = await db.InsertAsync(resInfo, true);
                if (saveRes > 0)
                {
                    // The caller's object is changed in place so it carries the same relative path
                    // that is returned, built from ResRelDir and the record Id.
                    resInfo.RelativePath = UrlCombine(ResRelDir, resInfo.Id);
                    resultPath = UrlCombine(ResRelDir, resInfo.Id);
                }
            }
            return resultPath;
        }

        public async Task<bool> DeleteLocalRes(LocalRes resInfo)
        {
            var path = await GetDbFilePathInternal(false);
            var db = new SQLiteHelper(path);
            // Only the rows sharing the latest ModifyDate for this Id are deleted, so older
            // duplicates stay; the method returns true whether or not anything matched.
            var list = await db.FindListByWhereAsync<LocalRes>($"Id == '{EscapeSqlValue(resInfo.Id)}'");
            if (list != null && list.Count > 0)
            {
                var modifyDate = list.Max(t => t.ModifyDate);
                list = list.Where(t => t.ModifyDate == modifyDate).ToList();
                foreach (var l in list)
                {
                    db.Delete(l);
                }
            }

            return true;
        }

        public async Task<string> UpdateLocalRes(LocalRes resInfo)
        {
            try
            {
                var path = await GetDbFilePathInternal(false);
                var db = new SQLiteHelper(path);
                // The result is the database path when at least one row changed, an empty string
                // when none did, and null after a logged exception.
                var saveRes = db.Update(resInfo);
                if (saveRes > 0)
                {
                    return path;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"_addLocalRes:  {e.Message}");
            }
            return null;
        }

        public async Task<List<LocalResImg>> GetLocalResImageByDb(string dbFilePath)
        {
            try
            {
                var path = await GetDbFilePathInternal(false);
                var db = new SQLiteHelper(path);
                // Every image row in the resolved file is returned; exceptions are logged and give
                // null.
                return await db.FindListAsync<LocalResImg>();
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"GetLocalResImageByUserId:  {e.Message}");
            }

            return null;
        }

        public async Task<List<LocalResImg>> GetNewestLocalResImage(LocalRes resInfo)
        {
            var path = await GetDbFilePathInternal(false);
            var db = new SQLiteHelper(path);
            // Images are matched by their ResId; an empty result is turned into null, so callers
            // must check for null rather than for an empty list.
            var list = await db.FindListByWhereAsync<LocalResImg>($"ResId == '{EscapeSqlValue(resInfo.Id)}'");
            if (list != null && list.Count > 0)
            {
                return list;
            }
            else
            {
                return null;
            }
        }

        public async Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath)
        {
            try
            {
                var path = await GetDbFilePathInternal(false);
                var db = new SQLiteHelper(path);
                // The image is keyed by ResId for this insert; any exception is logged and
                // reported as false.
                return await db.InsertAtDbNotHasKeyAsync(imageInfo, "ResId", imageInfo.ResId);
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"AddLocalResImage:  {e.Message}");
            }
            return false;
        }

        public async Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = null)
        {
            var path = await GetDbFilePathInternal(false);
            var db = new SQLiteHelper(path);
            string where = $"ResId == '{EscapeSqlValue(resInfo.Id)}'";
            // Without imageId every image of the resource is deleted; with one, only that image.
            // The method returns true in both cases, even when nothing matched.
            if(!string.IsNullOrEmpty(imageId))
            {
                where += $" and Id == '{EscapeSqlValue(imageId)}'";
            }
            var list = await db.FindListByWhereAsync<LocalResImg>(where);
            if (list != null && list.Count > 0)
            {
                foreach (var l in list)
                {
                    db.Delete(l);
                }
            }
            return true;
        }

        public async Task<bool> UpdateLocalResImage(LocalResImg imageInfo)
        {
            try
            {
                var path = await GetDbFilePathInternal(false);
                var db = new SQLiteHelper(path);
                // Returns true only when UpdateAsync reports changed rows; an exception is logged
                // and gives false.
                if (await db.UpdateAsync(imageInfo) > 0)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"UpdateLocalResImage:  {e.Message}");
            }
            return false;
        }

        public async Task<string> VerifyAndMergeDataBase(string resDbDir, bool isVerify)
        {
            try
            {
                // The lookup runs with isVerify false, so it cannot call back into this method.
                var dbFilePath = await GetDbFilePathInternal(false);
                // An empty or null result falls back to the expected path beside device.json, so
                // the merge still targets that location when no database file was found yet.
                if (string.IsNullOrEmpty(dbFilePath))
                {
                    var disk = OsCheckHelper.GetWindowsDisk();
                    var diskFiles = Directory.GetFiles(disk, "device.json", SearchOption.TopDirectoryOnly);
                    if ((diskFiles.Length > 0) && File.Exists(diskFiles[0]))
                    {
                        var diskName = Path.GetDirectoryName(diskFiles[0]);
                        dbFilePath = UrlCombine(diskName, DbFileDirName, DbFileName);
                    }
                }
                // Still empty means no device.json was found at the top of the Windows disk, and
                // nothing is merged.
                if (string.IsNullOrEmpty(dbFilePath))
                {
                    return string.Empty;
                }
                //启动设置数据库
                var sqlHelper = new SQLiteHelper(dbFilePath);
                var localDbPath = dbFilePath;

                var fileNames = new List<string>();
                // Files directly in resDbDir are taken, plus those one level down; subfolders are
                // scanned only when resDbDir itself holds at least one file. Each file is opened
                // as a SQLite database.
                var files = Directory.GetFiles(resDbDir);
                if (files != null && files.Length > 0)
                {
                    fileNames.AddRange(files);
                    var dirs = Directory.GetDirectories(resDbDir);
                    foreach (var dir in dirs)
                    {
                        files = Directory.GetFiles(dir);
                        if (files != null && files.Length > 0)
                        {
                            fileNames.AddRange(files);
                        }

                    }
                }

                foreach (var file in fileNames)
                {
                    var resPath = Path.GetDirectoryName(file);
                    var resDbSqlHelper = new SQLiteHelper(file);
                    if (isVerify)
                    {
                        // In verify mode nothing is merged: the first file whose first UserId
                        // equals the local one is returned at once. If none match, the loop ends
                        // and the local path is returned.
                        var resUserId = await resDbSqlHelper.FindFistByKeyAsync<int>("UserId");
                        var localUserId = await sqlHelper.FindFistByKeyAsync<int>("UserId");
                        if (resUserId == localUserId)
                        {
                            return file;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // Each row the local file lacks is added; passing localDbPath keeps
                    // AddLocalRes from resolving the path again, which would start another merge.
                    // Each added row also gets its RelativePath set.
                    var list = await resDbSqlHelper.FindListAsync<LocalRes>();
                    foreach (var l in list)
                    {
                        var isExistInLocal = await sqlHelper.IsExist(l);
                        if (isExistInLocal)
                        {
                            continue;
                        }
                        else
                        {
                            await AddLocalRes(l, localDbPath);
                        }
                    }
                }

                // The local path is returned after a merge; any exception is logged in full and
                // gives null.
                return dbFilePath;
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"VerifyAndMergeDataBase:  {e.ToString()}");
            }
            return null;
        }

        /// <summary>
        /// 检查数据表存在
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public async Task<string> EnsureTableExist(string dbPath)
        {
            //检查灵感资源关联表，存在就创建
            string isCreateRelOnlineTable = @"CREATE TABLE IF NOT EXISTS InspirationOnlineRel (Id varchar(36) NOT NULL, ResId varchar(36) NOT NULL, SyncTime varchar(50));";
            // CREATE TABLE IF NOT EXISTS makes repeated calls harmless; the method always returns
            // an empty string.
            var db = new SQLiteHelper(dbPath);
            await db.ExecuteAsync(isCreateRelOnlineTable);
            // The resource and image tables are built from their entity classes.
            await db.ExecuteAsync(TableBuilderVip.BuildTable(typeof(LocalRes)).ToSql());
            await db.ExecuteAsync(LocalResImg.GetCreateSql());
            return "";
        }

        /// <summary>
        /// 更新表结构并检查相关字段是否存在
        /// </summary>
        /// <returns></returns>
        public async Task AddNewFields(string dbPath)
        {
            // For every listed column the table lacks, the column is added. After each successful
            // add, every LocalRes row gets IsEdit and IsSync reset to false and is saved. With two
            // new columns, each row is saved twice. Exceptions are not caught here.
            var fieldDictionary = FieldMgrHelper.GetNewFields();
            if (fieldDictionary != null && fieldDictionary.Count() > 0)
            {
                var db = new SQLiteHelper(dbPath);
                foreach (var key in fieldDictionary.Keys)
                {
                    FieldInfo field = fieldDictionary[key];
                    var isExist = await db.ContainsColumn(field.TableName, field.FieldName);
                    if (isExist)
                    {
                        continue;
                    }
                    else
                    {
                        var isOK = await db.AddColumnAsync(field.TableName, field.FieldName, field.FieldType, field.Default);
                        if (isOK)
                        {
                            // The reset covers all rows in the file, not only those of one user.
                            var newList = await db.FindListAsync<LocalRes>();
                            if (newList != null && newList.Count() > 0)
                            {
                                foreach (var list in newList)
                                {
                                    list.IsEdit = false;
                                    list.IsSync = false;
                                    var isSaveOk = await db.UpdateListAsync(list);
                                }

                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查并更新表结构
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public async Task VerifyAllFields(string dbPath)
        {
            try
            {
                // Unlike AddNewFields, missing columns are added without touching existing rows.
                // The add result is ignored, and the first exception is logged and ends the loop,
                // leaving the remaining fields unchecked.
                var fieldDictionary = FieldMgrHelper.GetNewFields();
                if (fieldDictionary != null && fieldDictionary.Count() > 0)
                {
                    var db = new SQLiteHelper(dbPath);
                    foreach (var key in fieldDictionary.Keys)
                    {
                        FieldInfo field = fieldDictionary[key];
                        var isExist = await db.ContainsColumn(field.TableName, field.FieldName);
                        if (isExist)
                        {
                            continue;
                        }
                        else
                        {
                            await db.AddColumnAsync(field.TableName, field.FieldName, field.FieldType, field.Default);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"VerifyAllFieldsErr:{e.ToString()} ");
            }
        }

        /// <summary>
        /// 获取素材从xstu传出的次数
        /// </summary>
        /// <param name="resId"></param>
        /// <returns></returns>
        public async Task<int> GetResDragDropCount(string resId)
        {
            // Counts the subfolders of UserProfile\Liuyunku\DragDropLog whose name matches resId.
            // resId is used as a search pattern, so a plain id yields 0 or 1, while wildcard
            // characters could match more. A missing log folder gives 0.
            string homeDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var myDir = Path.Combine(homeDir, "Liuyunku");
            var logDir = Path.Combine(myDir, "DragDropLog");
            if (Directory.Exists(logDir))
            {
                return Directory.GetDirectories(logDir, resId, SearchOption.TopDirectoryOnly).Length;
            }
            else
            {
                return 0;
            }
        }
    }
}
