/*
 * Resolves the path of the per-enterprise local SQLite database, creating the file when it is
 * absent and, when verification is on, replacing a file that fails its check with a backup. The
 * path is built from resDbDir and the current user's EnterpriseMyAddDbId, and a missing file goes
 * straight to EnsureTableExist. With isVerify set, the existing file must give a positive scalar
 * from a check query. A failing file is moved aside, backups are tried from largest to smallest,
 * and the first one to pass two checks is copied into place. If no backup is restored,
 * EnsureTableExist builds the database instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Manager.WindowsManager;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        
            /// <summary>
            /// 在建立数据库后建立应用程序表
            /// </summary>
            public async Task<string> CreateEmptyDb()
            {
                string dbPath =
                    resDbDir + $"/EnterpriseMyAdd_{WindowsManager.Instance.UserContext.EnterpriseMyAddDbId}.sqlite";
                if (!File.Exists(dbPath))
                {
                    return await EnsureTableExist(dbPath);
                }

                try
                {
                    // With verification off, an existing file is returned as it is, without being
                    // opened.
                    if (!isVerify)
                    {
                        return dbPath;
                    }

                    using (var mesDBHelper = new SQLiteHelper(dbPath))
                    {
                        if (await mesDBHelper.ExecuteScalarAsync<int>(ResourceStrings.ResourceLookup.GetResource(50962), null) > 0)
                        {
                            return dbPath;
                        }

                        try
                        {
                            // Disposes this connection before the move, so File.Move does not run
                            // while the helper is still open.
                            mesDBHelper.Dispose();
                            // The tick count in the name keeps each moved-aside copy distinct, so
                            // repeated failures do not collide.
                            string brokenDbPath = Path.GetFullPath(resDbDir + ResourceStrings.ResourceLookup.GetResource(51912))
                                + string.Format(ResourceStrings.ResourceLookup.GetResource(51942), Path.GetFileName(dbPath), DateTime.Now.Ticks);
                            File.Move(dbPath, brokenDbPath);
                        }
                        catch (Exception e)
                        {
                            HZHLogManager.LogManager
                                .Error(ResourceStrings.ResourceLookup.GetResource(51996), e);
                        }

                        List<string> backupFiles = Directory.GetFiles(
                                Path.GetFullPath(resDbDir + ResourceStrings.ResourceLookup.GetResource(23602)),
                                ResourceStrings.ResourceLookup.GetResource(33462))
                            .ToList();
                        // An empty path means no usable backup was found, and File.Exists returns
                        // false for it, so the restore step is skipped.
                        string backupPath = "";
                        // The largest backup is tried first, and the first that passes both checks
                        // is used; a backup that throws on open or query is logged and skipped.
                        foreach (string backupFile in backupFiles.OrderByDescending(f => new FileInfo(f).Length))
                        {
                            try
                            {
                                using (var backupDBHelper = new SQLiteHelper(backupFile))
                                {
                                    if (await backupDBHelper.ExecuteScalarAsync<int>(ResourceStrings.ResourceLookup.GetResource(50962), null) > 0
                                        && await backupDBHelper.ExecuteScalarAsync<int>(ResourceStrings.ResourceLookup.GetResource(51112), null) > 0)
                                    {
                                        backupPath = backupFile;
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                HZHLogManager.LogManager
                                    .Error(ResourceStrings.ResourceLookup.GetResource(52024) + backupFile + ResourceStrings.ResourceLookup.GetResource(33446), e);
                            }
                        }

                        if (File.Exists(backupPath))
                        {
                            try
                            {
                                // Copy does not overwrite, so it throws if the failing file could
                                // not be moved away; that error is logged and control falls
                                // through to EnsureTableExist.
                                File.Copy(backupPath, dbPath);
                                return dbPath;
                            }
                            catch (Exception e)
                            {
                                HZHLogManager.LogManager
                                    .Error(ResourceStrings.ResourceLookup.GetResource(52052) + backupPath + ResourceStrings.ResourceLookup.GetResource(33446), e);
                            }
                        }

                        return await EnsureTableExist(dbPath);
                    }
                }
                catch (Exception e)
                {
                    // Any other failure is logged and the path is still returned, so callers get a
                    // path even when the file was not verified.
                    HZHLogManager.LogManager
                        .Error($"局域库创建过程中出现未知错误,存储路径:{dbPath}",e);
                    return dbPath;
                }
                
            }
   
        
    }
}
