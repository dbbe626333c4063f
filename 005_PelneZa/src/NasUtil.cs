/*
 * Static helpers for a NAS-backed file store, plus shared settings held in static properties. Most
 * file operations read the global IsUseNasPath switch and either work directly through System.IO
 * or hand the same arguments to CommonHelper, so one flag decides the mode for the whole process.
 * The task helpers run work on the thread pool and log exceptions instead of letting them escape.
 * The archive helpers drive an external RAR executable and report success only through its exit
 * code.
 */
using Dapper;
using DotNetBrowser;
using KuCommonLibrary;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RalriLia;

namespace PelneZa;

/// <summary>
/// Declared abstract but holds only static members, so it is used through the type name and never
/// instantiated.
/// </summary>
public abstract class NasUtil
{
    #region 参数/属性

    /// <summary>
    /// Global mode switch read by most file methods below; changing it at runtime affects every
    /// caller at once.
    /// </summary>
    public static bool IsUseNasPath { get; set; } = true;

    /// <summary>
    /// Derived on every read; for an Address of "host/share" the folder name becomes "host-share"
    /// under the cache directory. Reading it while Address is null throws.
    /// </summary>
    public static string CachePath { get => CommonHelper.ConcatPath(AppDirectory.CacheDirectory, Address.Replace("/", "-")); }



    /// <summary>
    /// 群晖IP
    /// </summary>
    public static string Address { get; set; }

    /// <summary>
    /// 群晖账户
    /// </summary>
    public static string Account { get; set; }

    /// <summary>
    /// 群晖密码
    /// </summary>
    public static string Password { get; set; }

    /// <summary>
    /// 是否启用数据库
    /// </summary>
    public static bool IsUseMySql { get; set; } = true;

    public static AccountInfo MySql { get; set; }

    public static bool IsConnect { get; set; }

    /// <summary>
    /// 忽略登录失败提示，项目启动完成弹出
    /// </summary>
    public static bool IsIgnoreFailTip { get; set; } = true;

    public static WindowsIdentity AdminIdentity { get; set; }

    public static TipCode TipCode { get; set; }

    public static Thread NasConnectMonitor { get; set; }
    #endregion

    #region 执行任务

    /// <summary>
    ///     开始一个任务
    /// </summary>
    /// <param name="action"></param>
    public static void Execute(Action action)
    {
        // Fire-and-forget: the task is started but not returned, so callers cannot await it or
        // observe completion, and any exception only reaches the log.
        new Task(() =>
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
            }
        }).Start();
    }

    /// <summary>
    ///     开始一个带返回值的任务
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="func"></param>
    /// <returns></returns>
    public static T Execute<T>(Func<T> func)
    {
        // Blocks the calling thread on Result until func finishes; on an exception the error is
        // logged and default(T) is returned, so callers cannot tell a failure from a genuine
        // default value.
        return Task.Run(() =>
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
            }

            return default;
        }).Result;
    }

    /// <summary>
    ///     开始一个任务
    /// </summary>
    /// <param name="action"></param>
    public static async Task ExecuteTask(Action action)
    {
        await Task.Run(() =>
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
            }
        });
    }

    /// <summary>
    ///     开始一个带返回值的任务
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="func"></param>
    /// <returns></returns>
    public static async Task<T> ExecuteTask<T>(Func<T> func)
    {
        // Async variant: awaiting it does not block, and like the synchronous version it yields
        // default(T) after logging instead of rethrowing.
        return await Task.Run(() =>
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
            }

            return default;
        });
    }

    #endregion

    #region Nas文件操作

    public static bool IsExistFolder(string dirPath)
    {
        if (IsUseNasPath)
        {
            return Directory.Exists(dirPath);
        }

        return CommonHelper.IsExistFolder(dirPath);
    }

    public static bool IsExistFile(string filePath)
    {
        if (IsUseNasPath)
        {
            try
            {
                // Constructing FileInfo throws on a malformed path, so the catch turns such input
                // into false rather than an exception.
                return new FileInfo(filePath).Exists;
            }
            catch
            {
                return false;
            }
        }

        return CommonHelper.IsExistFile(filePath);
    }

    public static string[] GetFiles(string dirPath, string searchStr, SearchOption option)
    {
        if (IsUseNasPath)
        {
            // Throws if dirPath does not exist, unlike the existence checks above; full paths are
            // returned rather than bare names.
            return new DirectoryInfo(dirPath).GetFiles(searchStr, option).Select(t => t.FullName).ToArray();
        }

        return CommonHelper.GetFiles(dirPath, searchStr, option);
    }

    public static string[] GetDirectories(string dirPath, string searchStr, SearchOption option)
    {
        if (IsUseNasPath)
        {
            return new DirectoryInfo(dirPath)
                .GetDirectories(searchStr, option)
                .Select(t => t.FullName)
                .ToArray();
        }

        return CommonHelper.GetFolders(dirPath, searchStr, option);
    }

    /// <summary>
    /// 创建文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <returns>返回创建后的文件夹路径</returns>
    public static string CreateDirectory(string path)
    {
        return IsUseNasPath ? Directory.CreateDirectory(path).FullName : CommonHelper.CreateFolder(path);
    }


    /// <summary>
    /// 创建文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns>返回创建后的文件路径</returns>
    public static string CreateFile(string path)
    {
        if (IsUseNasPath)
        {
            // Creates any missing parent folders first, then an empty file only when none exists,
            // so an existing file keeps its content. The stream is disposed at once so no handle
            // stays open.
            var fileInfo = new FileInfo(path);
            fileInfo.Directory?.Create();
            if (!fileInfo.Exists)
            {
                fileInfo.Create().Dispose();
            }

            return fileInfo.FullName;
        }

        return CommonHelper.CreateFile(path);
    }


    public static bool CopyFile(string sourceFile, string destFile, bool overwrite = true)
    {
        if (IsUseNasPath)
        {
            var fileInfo = new FileInfo(sourceFile);
            // When the source is missing in NAS mode this block is skipped and the call falls
            // through to CommonHelper.CopyFile below.
            if (fileInfo.Exists)
            {
                if (CommonHelper.IsExistFile(destFile) && !overwrite)
                {
                    return false;
                }

                try
                {
                    // Overwrite is forced here because the no-overwrite case was already rejected
                    // just above; any copy error becomes false.
                    fileInfo.CopyTo(destFile, true);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        return CommonHelper.CopyFile(sourceFile, destFile, overwrite);
    }

    public static void CopyFiles(string sourceDir, string destDir, bool overwrite = true)
    {
        if (IsUseNasPath)
        {
            var dirInfo = new DirectoryInfo(sourceDir);
            if (dirInfo.Exists)
            {
                // Copies top-level files first, then recurses into each subfolder with a matching
                // destination path. A failed file is logged and skipped so the rest still copy.
                if (dirInfo.GetFiles() is { } files)
                {
                    foreach (var file in files)
                    {
                        if (CommonHelper.IsExistFile(CommonHelper.ConcatPath(destDir, file.Name)) && !overwrite)
                        {
                            continue;
                        }

                        try
                        {
                            file.CopyTo(CommonHelper.ConcatPath(destDir, file.Name), true);
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Error(ex);
                        }
                    }
                }

                if (dirInfo.GetDirectories() is { } dirs)
                {
                    foreach (var dir in dirs)
                    {
                        CopyFiles(dir.FullName, CommonHelper.ConcatPath(destDir, dir.Name), overwrite);
                    }
                }
            }
        }

        // Reached in both modes, so in NAS mode the folder is also passed to
        // CommonHelper.CopyFolder after the recursive copy.
        CommonHelper.CopyFolder(sourceDir, destDir, overwrite);
    }

    public static void OnlyCopyFiles(
        string sourceDir,
        string destDir,
        bool overwrite = true,
        List<string> notCopyFiles = null)
    {
        notCopyFiles ??= new List<string>();
        // Passed as the third argument to MyRegex.IsMatch, so the match behaves differently
        // depending on the NAS mode.
        var isRename = !IsUseNasPath;

        Directory.CreateDirectory(destDir);
        // Only image and video extensions are copied; for example "clip.mp4" passes and
        // "notes.txt" is skipped.
        var searchRe = "\\.(jpg|jpeg|png|tgp|tga|jpe|mp4|avi|wmv|flv|mkv|webm|webp)$";

        var files = CommonHelper.GetFiles(sourceDir, "*.*", SearchOption.TopDirectoryOnly)?.Where(s =>
        {
            var pattern = searchRe;

            if (MyRegex.IsMatch(s, pattern, isRename))
            {
                return true;
            }

            return false;
        }).ToList();


        var notCopyFileSet = notCopyFiles.ToHashSet();

        if (files != null && files.Any())
        {
            foreach (var file in files)
            {
                // File exclusions are compared against the full source paths returned by
                // CommonHelper.GetFiles, while folder exclusions below are compared against bare
                // names.
                if (notCopyFileSet.Contains(file))
                {
                    continue;
                }

                CommonHelper.CopyFile(file, CommonHelper.ConcatPath(destDir,
                    CommonHelper.GetName(file)), overwrite);
            }
        }

        if (CommonHelper.GetFolders(sourceDir, "*.*", SearchOption.TopDirectoryOnly) is { } dirs)
        {
            foreach (var dir in dirs)
            {
                var name = CommonHelper.GetName(dir);
                if (notCopyFileSet.Contains(name))
                {
                    continue;
                }

                // Recurses through CopyFolder, which calls back into this method without the
                // exclusion list, so notCopyFiles applies only at the top level of sourceDir.
                CopyFolder(dir, CommonHelper.ConcatPath(destDir, name), overwrite);
            }
        }
    }

    public static void CopyFolder(string sourceDir, string destDir, bool overwrite = true)
    {
        OnlyCopyFiles(sourceDir, destDir, overwrite);
    }

    public static long GetDirectoryLength(string dirPath)
    {
        // Sums the sizes of every file in all subfolders, regardless of IsUseNasPath; a missing
        // directory throws rather than returning 0.
        return new DirectoryInfo(dirPath).GetFiles("*.*", SearchOption.AllDirectories)
            .Sum(fileInfo => fileInfo.Length);
    }

    /// <summary>
    /// 删除指定文件夹
    /// </summary>
    /// <param name="dirPath"></param>
    /// <param name="isDeleteRoot">是否删除根目录</param>
    /// <returns></returns>
    public static bool DeleteFolder(string dirPath, bool isDeleteRoot = true)
    {
        if (IsUseNasPath)
        {
            try
            {
                var dir = new DirectoryInfo(dirPath);
                if (dir.Exists)
                {
                    // First pass: subfolders are deleted recursively and each file is reset to
                    // Normal attributes first, because a read-only file cannot be deleted.
                    var fileInfos = dir.GetFileSystemInfos(); //返回目录中所有文件和子目录
                    foreach (var fi in fileInfos)
                    {
                        if (fi is DirectoryInfo)
                        {
                            var subDir = new DirectoryInfo(fi.FullName);
                            subDir.Delete(true);
                        }
                        else
                        {
                            var subFile = new FileInfo(fi.FullName);
                            subFile.Attributes = FileAttributes.Normal;
                            subFile.Delete();
                        }
                    }

                    //删除根目录下所有文件夹和文件
                    var deleteFileInfos = Directory.GetFileSystemEntries(dirPath);
                    foreach (var deleteFileInfo in deleteFileInfos)
                    {
                        if (Directory.Exists(deleteFileInfo))
                        {
                            Directory.Delete(deleteFileInfo, true);
                        }
                        else
                        {
                            File.Delete(deleteFileInfo);
                        }
                    }

                    // When the root is kept the result is true; otherwise removing the root is
                    // left to CommonHelper and its result is returned. A folder that does not
                    // exist counts as success, and any exception yields false.
                    return !isDeleteRoot || CommonHelper.DeleteFolder(dirPath, isDeleteRoot);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        return CommonHelper.DeleteFolder(dirPath, isDeleteRoot);
    }

    public static bool DeleteFile(string filePath)
    {
        if (IsUseNasPath)
        {
            // In NAS mode deletion goes through PathUtil, whose forced delete supplies the result.
            return PathUtil.DeleteFileNasPathForce(filePath);
        }

        return CommonHelper.DeleteFile(filePath);
    }

    #endregion

    #region 压缩

    public static bool CmdDecompress(string sourceFile, string targetDir)
    {
        try
        {
            if (!IsExistFile(sourceFile))
            {
                return false;
            }

            ///x-Extract with full paths
            var result = AppHelper.ExecuteNoDialog(AppDirectory.Rar, $"x \"{sourceFile}\" \"{targetDir}\" -y");

            // Success means exit code 0 from the RAR process; any other code, a missing source
            // file or an exception gives false.
            return result == 0;
        }
        catch (Exception e)
        {
            LogUtil.Error(e);
        }

        return false;
    }

    public static bool CmdCompress(string targetFile, params string[] sourceFiles)
    {
        try
        {
            // Paths that exist neither as folders nor as files are dropped, and the archive is not
            // attempted when nothing remains.
            sourceFiles = sourceFiles.Where(t => IsExistFolder(t) || IsExistFile(t))
                .ToArray();
            if (sourceFiles.Length == 0)
            {
                return false;
            }

            // Each path is wrapped in quotes so paths containing spaces stay single arguments on
            // the command line.
            string fileLinks = sourceFiles.Select(t => $"\"{t}\"").ToList().ConvertListToString();
            ///m5-Maximum compression
            ///ep1-Exclude base directory from names
            ///-r 递归保存子文件夹
            var result = AppHelper.ExecuteNoDialog(AppDirectory.Rar,
                $"a -m5 -r -ep1 \"{targetFile}\" {fileLinks}");
            return result == 0;
        }
        catch (Exception e)
        {
            LogUtil.Error(e);
        }

        return false;
    }

    #endregion
}
