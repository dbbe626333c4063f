/*
 * Shared single instance that watches each site's default download folder. It logs a warning when
 * a file ending in .rar is created, changed or renamed there but EncodingUtils does not classify
 * its content as RarContent. Start attaches one FileSystemWatcher per config returned by
 * SiteManager; Stop or Dispose disposes and forgets them all. Exceptions in the handlers are
 * logged rather than propagated from the event callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PelneZa
{
    /// <summary>
    /// 监听下载目录中 RAR 文件的更改。
    /// </summary>
    public class RarFileWatcher : IDisposable
    {
        private readonly List<FileSystemWatcher> mWatchers;

        #region Singleton
        private static RarFileWatcher sInstance;
        /// <summary>
        /// LazyInitializer creates the instance on first access.
        /// </summary>
        public static RarFileWatcher Instance { get { return LazyInitializer.EnsureInitialized(ref sInstance, () => new RarFileWatcher()); } }
        private RarFileWatcher()
        {
            mWatchers = new List<FileSystemWatcher>();
        }
        #endregion

        /// <summary>启动时一次性添加所有类型文件夹监听</summary>
        public void Start()
        {
            var configs = SiteManager.Instance.GetAllConfig();
            foreach (var config in configs)
            {
                // With the default filter and IncludeSubdirectories left false, only entries
                // directly inside each download folder raise events.
                var watcher = new FileSystemWatcher(config.DefaultDownloadDir);
                watcher.Created += Watcher_Created;
                watcher.Changed += Watcher_Changed;
                watcher.Renamed += Watcher_Renamed;
                watcher.Deleted += Watcher_Deleted;
                watcher.EnableRaisingEvents = true;
                mWatchers.Add(watcher);
            }
        }

        public void Stop()
        {
            // Disposing ends event raising; clearing the list lets a later Start attach fresh
            // watchers.
            mWatchers.ForEach(w => w.Dispose());
            mWatchers.Clear();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                CheckFile(e.FullPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                CheckFile(e.FullPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        private void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
        }

        private void Watcher_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                CheckFile(e.FullPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        private void CheckFile(string filepath)
        {
            // The extension test is case-sensitive, so a name such as 'x.RAR' is never inspected.
            if (filepath.EndsWith(".rar") && EncodingUtils.GetContentType(filepath) != MHtmlBodyFormat.RarContent)
            {
                Logger.Instance.Warn($"文件 {filepath} 不是有效的 RAR 文件");
            }
        }
    }
}
