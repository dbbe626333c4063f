using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PelneZa.Models.Setting;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 3DL材质库的导入：把导入目录（或一个材质库包文件）下的文件复制到材质库目录，已有的文件跳过，
    /// 失败的文件记入当前小时的日志
    /// </summary>
    public class ImportJob
    {
        public static ImportJob Instance { get; } = new ImportJob();

        private Thread thread;

        public ImportSharedMemory ImportSharedMemory { get; } = new ImportSharedMemory();

        /// <summary>
        /// 导入线程运行中为 Running，否则为 Stopped
        /// </summary>
        public ThreadState ImportStatus => thread != null && thread.IsAlive ? ThreadState.Running : ThreadState.Stopped;

        /// <summary>
        /// 盘根目录下的材质库包（.3dl 文件），没有时为 null；driveName 为盘符字母
        /// </summary>
        public string MaterialSecretRetrieveCode(string driveName)
        {
            try
            {
                return Directory.GetFiles(driveName + @":\", "*.3dl").FirstOrDefault();
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 开始导入；每处理一个文件及结束时调用 progress（在导入线程上）
        /// </summary>
        public void Start(string source, string target, Action progress)
        {
            ImportSharedMemory.Total = ImportSharedMemory.Count = ImportSharedMemory.Success = ImportSharedMemory.Failed = ImportSharedMemory.Exist = 0;
            ImportSharedMemory.Status = PelneZa.Models.Setting.ImportStatus.Importing;
            thread = new Thread(() => Run(source, target, progress));
            thread.Start();
        }

        private void Run(string source, string target, Action progress)
        {
            var memory = ImportSharedMemory;
            try
            {
                string baseDir = File.Exists(source) ? Path.GetDirectoryName(source) : source;
                string[] files = File.Exists(source) ? new[] { source } : Directory.GetFiles(source, "*", SearchOption.AllDirectories);
                memory.Total = files.Length;
                foreach (string file in files)
                {
                    // Wait 为要求停止
                    if (memory.Status == PelneZa.Models.Setting.ImportStatus.Wait)
                        break;
                    string dest = Path.Combine(target, file.Substring(baseDir.Length).TrimStart('\\', '/'));
                    try
                    {
                        if (File.Exists(dest))
                        {
                            memory.Exist++;
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(dest));
                            File.Copy(file, dest);
                            memory.Success++;
                        }
                    }
                    catch (Exception e)
                    {
                        memory.Failed++;
                        Directory.CreateDirectory(memory.LogDirectory);
                        File.AppendAllText(Path.Combine(memory.LogDirectory, DateTime.Now.ToString("yyyy-MM-dd HH") + ".log"), file + "\t" + e.Message + Environment.NewLine);
                    }
                    memory.Count++;
                    progress();
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(e);
            }
            memory.Status = PelneZa.Models.Setting.ImportStatus.Ready;
            progress();
        }
    }

    /// <summary>
    /// 导入的状态与进度（页面与导入线程共用）
    /// </summary>
    public class ImportSharedMemory
    {
        public ImportStatus Status { get; set; } = ImportStatus.Ready;

        /// <summary>
        /// 导入目录，起始为保存的设置
        /// </summary>
        public string ImportPath { get; set; } = ApplicationWorker.Storage.Application.ImportPath;

        /// <summary>
        /// 正在选择导入目录
        /// </summary>
        public bool IsSelected { get; private set; }

        public void SetSelected(bool selected)
        {
            IsSelected = selected;
        }

        /// <summary>
        /// 导入失败的日志目录
        /// </summary>
        public string LogDirectory => Path.Combine(KuCommonLibrary.AppDirectory.LocalValueDir, "ImportLog");

        public int Total { get; set; }

        public int Count { get; set; }

        public int Success { get; set; }

        public int Failed { get; set; }

        public int Exist { get; set; }
    }

    public static class MaterialOptions
    {
        /// <summary>
        /// 驱动器；includeNetwork 为 false 时不含网络驱动器
        /// </summary>
        public static IEnumerable<DriveInfo> GetDriveInfos(string[] drives, bool includeNetwork)
        {
            return drives.Select(d => new DriveInfo(d)).Where(d => includeNetwork || d.DriveType != DriveType.Network);
        }
    }
}
