/*
 * Chooses the working SQLite database among the res_*.db files in a directory and returns its
 * path, creating, restoring or merging files as needed. Files whose reslut table is empty are
 * moved to a backup subfolder. If no file has rows, a qualifying file from oldRes is moved back
 * in; failing that, a new database is created through EnsureTableExist. When several files have
 * rows, the one scoring highest on a second scalar query becomes the target. The others are merged
 * into it with one SQL statement each and archived, and the target path then passes through
 * TimeDbOperation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PelneZa;
using Path = System.IO.Path;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil: IMyAddDb
    {
        /// <summary>
        /// With isVerify false, a lone database is returned without being opened. With isVerify
        /// true, even a single file is checked and is moved to backup if its reslut table is empty.
        /// </summary>
        public async Task<string> Init(string resDbDir, bool isVerify)
        {
            string ret = "";
            List<string> dbPathlst
                = Directory.GetFiles(resDbDir, @"res_*.db", SearchOption.TopDirectoryOnly).ToList();
            // An empty directory gets a fresh database whose file name is formatted from the
            // current time.
            if (dbPathlst.Any()==false)
                return await EnsureTableExist(Path.Combine(resDbDir, string.Format(ResourceStrings.ResourceLookup.GetResource(33522), DateTime.Now)));
            if (!isVerify && dbPathlst.Count == 1)
                return dbPathlst.First();

            // hdPath and maxCnt track the best candidate so far, and lst collects every file whose
            // reslut table has rows.
            var hdPath = "";
            int maxCnt = 0;
            List<string> lst = new List<string>();
            foreach (var dbPath in dbPathlst)
            {
                SQLiteHelper sqlHelper = null;
                try
                {
                    sqlHelper = new SQLiteHelper(dbPath);

                    int cnt= await sqlHelper.ExecuteScalarAsync<int>(@"select count(*) from reslut");
                    if (cnt > 0)
                    {
                        lst.Add(dbPath);
                        int value = await sqlHelper.ExecuteScalarAsync<int>(ResourceStrings.ResourceLookup.GetResource(51112));
                        // Because the test is >=, a later file wins on equal values, and a file
                        // scoring 0 can still be chosen since maxCnt starts at 0. For example,
                        // values 5, 7, 7 pick the third file.
                        if (value >= maxCnt)
                        {
                            hdPath = dbPath;
                            maxCnt = value;
                        }
                    }
                    else
                    {
                        try
                        {
                            // The helper is disposed before File.Move, so this connection no
                            // longer has the file open when it is moved.
                            sqlHelper.Dispose();
                            string backupPath = Path.Combine(Path.Combine(resDbDir, ResourceStrings.ResourceLookup.GetResource(51912)),
                                string.Format(ResourceStrings.ResourceLookup.GetResource(51942), Path.GetFileNameWithoutExtension(dbPath), DateTime.Now));
                            File.Move(dbPath, backupPath);
                        }
                        catch (Exception ex)
                        {
                            KeyLogger.KeyLogHelper.writeLog(ResourceStrings.ResourceLookup.GetResource(51996), ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while opening or counting leaves the file where it is and keeps it
                    // out of lst.
                    KeyLogger.KeyLogHelper.writeLog("检查本人收录数据库的时候出现错误：" + dbPath + ResourceStrings.ResourceLookup.GetResource(33446), ex);
                }
                finally
                {
                    if (sqlHelper != null)
                    {
                        sqlHelper.Dispose();
                    }
                }
            }

            if (lst.Count == 0)
            {
                // This branch runs only when no file in resDbDir has rows. oldRes is searched
                // largest file first, and the first file passing both checks is taken.
                List<string> lstPath = Directory.GetFiles(Path.Combine(resDbDir, @"oldRes"), @"res_*.db", SearchOption.TopDirectoryOnly).ToList();
                string oldDbPath = "";
                foreach (var dbPath in lstPath.OrderByDescending(p => new FileInfo(p).Length))
                {
                    SQLiteHelper sqlHelper = null;
                    try
                    {
                        sqlHelper = new SQLiteHelper(dbPath);

                        int cnt = await sqlHelper.ExecuteScalarAsync<int>(@"select count(*) from reslut");
                        if (cnt > 0 && await sqlHelper.ExecuteScalarAsync<int>(ResourceStrings.ResourceLookup.GetResource(51112)) > 0)
                        {
                            oldDbPath = dbPath;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        KeyLogger.KeyLogHelper.writeLog(ResourceStrings.ResourceLookup.GetResource(52024) + dbPath + ResourceStrings.ResourceLookup.GetResource(33446), ex);
                    }
                    finally
                    {
                        if (sqlHelper != null)
                        {
                            sqlHelper.Dispose();
                        }
                    }
                }

                // oldDbPath stays empty when no file qualified, so File.Exists is false and
                // control falls through to creating a new database. A failed move falls through
                // the same way.
                if (File.Exists(oldDbPath))
                {
                    try
                    {
                        string newDbPath = Path.Combine(resDbDir, string.Format(ResourceStrings.ResourceLookup.GetResource(33522), DateTime.Now));
                        File.Move(oldDbPath, newDbPath);
                        ret = newDbPath;
                        return ret;
                    }
                    catch (Exception ex)
                    {
                        KeyLogger.KeyLogHelper.writeLog("本人收录数据库转移的时候出现错误："+oldDbPath + ResourceStrings.ResourceLookup.GetResource(33446), ex);
                    }
                }

                return await EnsureTableExist(Path.Combine(resDbDir, string.Format(ResourceStrings.ResourceLookup.GetResource(33522), DateTime.Now)));
            }

            // With a single populated file there is nothing to merge, so it is returned directly,
            // without TimeDbOperation.
            if (lst.Count == 1)
                return lst.First();

            // Removing the target keeps it from being merged into itself. Each remaining path is
            // concatenated into SQL text that runs on the target's connection.
            lst.Remove(hdPath);
            SQLiteHelper hdHelper = null;
            try
            {
                hdHelper = new SQLiteHelper(hdPath);
                foreach (var dbPath in lst)
                {
                    try
                    {
                        string sql = ResourceStrings.ResourceLookup.GetResource(53016) + dbPath + ResourceStrings.ResourceLookup.GetResource(53036);
                        await hdHelper.ExecuteScalarAsync<int>(sql);
                    }
                    catch (Exception ex)
                    {
                        KeyLogger.KeyLogHelper.writeLog(ResourceStrings.ResourceLookup.GetResource(53844) + dbPath + ResourceStrings.ResourceLookup.GetResource(33446), ex);
                        // continue skips the archive step, so a file that failed to merge stays in
                        // resDbDir and is found again on the next call.
                        continue;
                    }

                    try
                    {
                        string backupPath = Path.Combine(Path.Combine(resDbDir, ResourceStrings.ResourceLookup.GetResource(53886)),
                            string.Format(ResourceStrings.ResourceLookup.GetResource(51942), Path.GetFileNameWithoutExtension(dbPath), DateTime.Now));
                        // The file is archived only when the merge step above succeeded.
                        File.Move(dbPath, backupPath);
                    }
                    catch (Exception ex)
                    {
                        KeyLogger.KeyLogHelper.writeLog(ResourceStrings.ResourceLookup.GetResource(53916), ex);
                    }
                }
            }
            finally
            {
                if (hdHelper != null)
                {
                    hdHelper.Dispose();
                }
            }

            // The finally block has already disposed the target's connection by the time
            // TimeDbOperation receives the path.
            return TimeDbOperation(hdPath);
        }
    }
}
