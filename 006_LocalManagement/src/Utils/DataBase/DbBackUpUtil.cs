/*
 * Copies each SQLite database found by EnterpriseMyAddSqLiteDb into a sibling "databackupdir"
 * folder, then trims each such folder down to a set of backups that can still be opened.
 * StartHandleBackupDataBaseFile is the entry point. It is guarded by a string flag in GlobalCache,
 * so that after one completed run later calls return at once. Non-enterprise installs scan every
 * disk from DiskInfo for two database variants. Enterprise installs use a single path, and only
 * when online and logged in. Pruning relies on CanConnDataBase to decide which backups are worth
 * keeping.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 操作数据库备份文件助手
    /// </summary>
    public class DbBackUpUtil
    {
        /// <summary>
        /// Folder name created next to each database file. BackUpMyAddDataBase writes into it and
        /// HandleMyAddDataBaseBackups prunes it, so both must use this same name.
        /// </summary>
        private string BackupDir => "databackupdir";

        public DbBackUpUtil()
        {

        }

        /// <summary>
        /// 开始处理数据库备份文件
        /// </summary>
        public async void StartHandleBackupDataBaseFile()
        {
            // The flag is stored as the string form of a bool. Convert.ToBoolean on a missing
            // (null) entry yields false, so the first call proceeds.
            string cacheKey = "BackupDataBaseFileCompleted";
            if (Convert.ToBoolean(GlobalCache.GetCache<string>(cacheKey)))
                return;

            // ExecuteTask is given an async lambda, and its result is itself awaited. The outer
            // await gets the inner Task, and the second await waits for the lambda's own work.
            await await NasUtil.ExecuteTask<Task>(async () =>
            {
                // When no user is logged in, the work waits 30 seconds once and then continues
                // whatever the login state is.
                if (GlobalInfo.UserInfo?.IsLogin != true)
                    await Task.Delay(30000);

                // The flag is checked again after the possible delay, in case another call
                // finished the work in the meantime.
                if (Convert.ToBoolean(GlobalCache.GetCache<string>(cacheKey)))
                    return;

                // The copy step is called before the pruning step.
                BackUpMyAddDataBase();
                HandleMyAddDataBaseBackups();
                // Setting the flag here makes every later call stop at the checks above.
                GlobalCache.SetCache(cacheKey, true.ToString());
            });
        }

        /// <summary>
        /// 备份我的项目数据库文件
        /// </summary>
        private async void BackUpMyAddDataBase()
        {
            try
            {
                List<string> myAddDbFilePath = new List<string>();

                // Non-enterprise mode checks both database variants (false and true) on every disk
                // and collects the paths of those that exist.
                if (!GlobalInfo.IsEnterprise)
                {
                    var personalDbUtil = new EnterpriseMyAddSqLiteDb(false);
                    var personalDbUtilEx = new EnterpriseMyAddSqLiteDb(true);

                    foreach (var i in DiskInfo.GetDiskInfo(false))
                    {
                        string logicalDriveName = i.DiskName;

                        if (personalDbUtil.IsExistDbFile(logicalDriveName))
                            myAddDbFilePath.Add(await personalDbUtil.GetDbFilePath(logicalDriveName, true));

                        if (personalDbUtilEx.IsExistDbFile(logicalDriveName))
                            myAddDbFilePath.Add(await personalDbUtilEx.GetDbFilePath(logicalDriveName, true));
                    }
                }
                else if (!GlobalInfo.IsOffline && GlobalInfo.UserInfo?.IsLogin == true)
                {
                    string dbFile = await new EnterpriseMyAddSqLiteDb().GetDbFilePath(null, true);
                    myAddDbFilePath.Add(dbFile);
                }

                foreach (var dbFile in myAddDbFilePath)
                {
                    if (!File.Exists(dbFile))
                        continue;

                    string backupDir = NasUtil.CreateDirectory(Path.Combine(Path.GetDirectoryName(dbFile), BackupDir));
                    string backupFile = Path.Combine(backupDir, Path.GetFileName(dbFile));

                    if (GlobalInfo.IsEnterprise)
                    {
                        // Enterprise backups append the machine name so copies from different
                        // machines do not collide, e.g. main.db on machine PC1 becomes
                        // main_PC1.db.
                        backupFile = Path.Combine(backupDir, string.Format("{0}_{1}{2}",
                            Path.GetFileNameWithoutExtension(dbFile), Environment.MachineName, Path.GetExtension(dbFile)));
                    }

                    // When a backup already exists with the same MD5 as the live file, the copy is
                    // skipped, so an unchanged database is not rewritten.
                    if (File.Exists(backupFile) && EncryptHelp.GetMD5HashFromFile(dbFile) == EncryptHelp.GetMD5HashFromFile(backupFile))
                        continue;

                    // Overwrites the previous backup of the same name, so each database keeps one
                    // rolling copy under this name.
                    File.Copy(dbFile, backupFile, true);
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error("BackUpMyAddDataBase 发生异常", ex);
            }
        }

        /// <summary>
        /// 处理我的项目数据库所在的备份目录
        /// </summary>
        private async void HandleMyAddDataBaseBackups()
        {
            if (!GlobalInfo.IsEnterprise)
            {
                var personalDbUtil = new EnterpriseMyAddSqLiteDb(false);
                var personalDbUtilEx = new EnterpriseMyAddSqLiteDb(true);

                // Each disk has its own try block, so a failure on one disk is logged and the
                // remaining disks are still processed.
                foreach (var i in DiskInfo.GetDiskInfo(false))
                {
                    try
                    {
                        List<string> myAddDbFilePath = new List<string>();
                        string logicalDriveName = i.DiskName;

                        if (personalDbUtil.IsExistDbFile(logicalDriveName))
                            myAddDbFilePath.Add(await personalDbUtil.GetDbFilePath(logicalDriveName, true));

                        if (personalDbUtilEx.IsExistDbFile(logicalDriveName))
                            myAddDbFilePath.Add(await personalDbUtilEx.GetDbFilePath(logicalDriveName, true));

                        foreach (var dbFile in myAddDbFilePath)
                        {
                            if (File.Exists(dbFile))
                                await BackHandleJobDataBaseFile(Path.Combine(Path.GetDirectoryName(dbFile), BackupDir));
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalInfo.Log.Error("HandleMyAddDataBaseBackups 发生异常", ex);
                    }
                }
            }
            else if (!GlobalInfo.IsOffline && GlobalInfo.UserInfo?.IsLogin == true)
            {
                try
                {
                    string dbFile = await new EnterpriseMyAddSqLiteDb().GetDbFilePath(null, true);
                    if (File.Exists(dbFile))
                        await BackHandleJobDataBaseFile(Path.Combine(Path.GetDirectoryName(dbFile), BackupDir));
                }
                catch (Exception ex)
                {
                    GlobalInfo.Log.Error("HandleMyAddDataBaseBackups 企业数据库发生异常", ex);
                }
            }
        }

        /// <summary>
        /// 清理备份目录中的数据库文件
        /// </summary>
        /// <param name="backupDir">备份目录</param>
        private async Task BackHandleJobDataBaseFile(string backupDir)
        {
            // At most 30 backups are kept per folder; folders with 30 or fewer .db files are left
            // untouched.
            int minBackupCount = 30;
            if (!Directory.Exists(backupDir)) return;

            var backupFiles = Directory.GetFiles(backupDir, "*.db").ToList();
            if (backupFiles.Count <= minBackupCount) return;

            // Groups backups by the calendar date of their last write time, so that at most one
            // file per day is chosen in the first pass.
            Dictionary<DateTime, List<FileInfo>> databaseFiles = new Dictionary<DateTime, List<FileInfo>>();
            List<FileInfo> orderFile = new List<FileInfo>();
            foreach (var dbFile in backupFiles)
            {
                var fileInfo = new FileInfo(dbFile);
                orderFile.Add(fileInfo);

                var date = fileInfo.LastWriteTime.Date;
                if (!databaseFiles.ContainsKey(date))
                {
                    databaseFiles[date] = new List<FileInfo>();
                }
                databaseFiles[date].Add(fileInfo);
            }

            HashSet<string> minBackupCountList = new HashSet<string>();

            //按日期从近到远，每天保留一个可正常连接的文件
            foreach (var dbFile in databaseFiles.OrderByDescending(t => t.Key))
            {
                if (minBackupCountList.Count == minBackupCount)
                    break;

                var dayFiles = dbFile.Value;
                if (dayFiles.Count == 1)
                {
                    var fileInfo = dayFiles.First();
                    if (await CanConnDataBase(fileInfo.FullName))
                        minBackupCountList.Add(fileInfo.FullName);
                }
                else
                {
                    foreach (var fileInfo in dayFiles.OrderByDescending(t => t.Length))
                    {
                        if (await CanConnDataBase(fileInfo.FullName))
                        {
                            minBackupCountList.Add(fileInfo.FullName);
                            break;
                        }
                    }
                }
            }

            // Second pass: when fewer than 30 were kept, the remaining connectable files are added
            // largest first until 30 are reached. Example: 35 files over 20 days keep up to 20 in
            // the first pass and 10 more here, and the other 5 are deleted.
            if (minBackupCountList.Count < minBackupCount && minBackupCountList.Count < backupFiles.Count)
            {
                foreach (var fileInfo in orderFile.OrderByDescending(t => t.Length))
                {
                    if (minBackupCountList.Count >= minBackupCount)
                        break;

                    if (minBackupCountList.Contains(fileInfo.FullName))
                        continue;

                    if (await CanConnDataBase(fileInfo.FullName))
                        minBackupCountList.Add(fileInfo.FullName);
                }
            }
            else
            {
                // Otherwise the largest file overall is added as well; if it is already in the
                // set, the HashSet ignores the duplicate.
                minBackupCountList.Add(orderFile.OrderByDescending(t => t.Length).First().FullName);
            }

            // Every .db file not in the kept set is deleted, including files that failed to open.
            foreach (var dbFile in backupFiles)
            {
                if (!minBackupCountList.Contains(dbFile))
                    CoreUtil.DeleteFile(dbFile, false, true);
            }
        }

        /// <summary>
        /// 测试数据库连接是否正常
        /// </summary>
        /// <param name="dbFile">数据库文件</param>
        private async Task<bool> CanConnDataBase(string dbFile)
        {
            try
            {
                using (var sqlHelper = new SQLiteHelper(dbFile))
                {
                    // A trivial constant query checks that the file opens as a database. The
                    // second query then requires at least one schema entry, so an empty database
                    // counts as unusable.
                    if (Convert.ToInt32(await sqlHelper.ExecuteScalarAsync<int>("select ('123')", null)) > 0)
                    {
                        return await sqlHelper.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM sqlite_master", null) > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any open or query error is logged and the file is reported as not connectable.
                GlobalInfo.Log.Error(ex);
            }
            return false;
        }

    }

}
