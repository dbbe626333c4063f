/*
 * Lets the user choose and keep the local cache folder and the NAS cache folder, and clears cached
 * image files. The constructor sets the starting paths and only then subscribes
 * HandlePropertyChanged. After that, every assignment to CachePath or NASCachePath, from a folder
 * dialog or a binding, is written to ApplicationWorker.Storage.Application, saved and read back.
 * The cache folder dialog refuses folders whose path starts with the NAS cache path. CacheClear
 * builds a pattern from the stored cache path and deletes matching files under the cache, together
 * with their thumbnail cache entries.
 */
using Caliburn.Micro;
using PelneZa.Views;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Application = System.Windows.Application;

namespace PelneZa.Options.ViewModels
{
    public class EnterpriseTransferStorageViewModel : Screen
    {
        private string cachePath;
        /// <summary>
        /// Read directly, not through the property, by the cache folder check in
        /// ShowFolderBrowserDialog.
        /// </summary>
        private string nasCachePath;

        public EnterpriseTransferStorageViewModel()
        {
            DiskData local = null;
            // Only a path with a drive separator, on a drive that is ready (a saved drive may be
            // unplugged or disconnected), can be turned into a DiskData. Anything else leaves
            // local null and falls back to the default cache path.
            if (ApplicationWorker.Storage.Application.StorageDrive.Contains(":\\") && new DriveInfo(ApplicationWorker.Storage.Application.StorageDrive).IsReady)
            {
                local = new DiskData(new DriveInfo(ApplicationWorker.Storage.Application.StorageDrive));
            }
            // A DiskData named D with a Percentage of 45 gives D:\RalriLia\Cache. A Percentage of
            // 90 or more, or no usable drive, gives the stored default instead.
            this.CachePath = (local != null) && (local.Percentage < 90.0)
                ? (local.Name + ":\\RalriLia\\Cache")
                : ApplicationWorker.Storage.Application.CacheDefaultPath;
            this.NASCachePath = ApplicationWorker.Storage.Application.NASCacheDefaultPath;
            // The handler is attached only after both paths are set, so these starting values are
            // not written back to storage; every later change is.
            base.PropertyChanged += new PropertyChangedEventHandler(this.HandlePropertyChanged);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Writes the changed path into the stored settings, saves them, then reloads them with
        /// ReaderIniFile. Other property names are ignored, and assigning an unchanged value still
        /// causes a save.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (propertyName != null)
            {
                if (!(propertyName == ("CachePath")))
                {
                    if (propertyName == ("NASCachePath"))
                    {
                        ApplicationWorker.Storage.Application.NASCachePath = this.NASCachePath;
                        ApplicationWorker.Storage.Application.Save();
                        ApplicationWorker.Storage.Application.ReaderIniFile();
                    }
                }
                else
                {
                    ApplicationWorker.Storage.Application.CachePath = this.CachePath;
                    ApplicationWorker.Storage.Application.Save();
                    ApplicationWorker.Storage.Application.ReaderIniFile();
                }
            }
        }

        public void Program()
        {
            // UseShellExecute lets the shell open the address in the default browser rather than
            // treating it as an executable to run.
            Process.Start(new ProcessStartInfo("https://help.example/readme/3d_config.html")
            {
                UseShellExecute = true
            });
        }

        public void ShowExportStorage()
        {
            MainApplicationViewUris.ShowExportStorage();
        }

        public void ShowImportStorage()
        {
            MainApplicationViewUris.ShowImportStorage();
        }

        public void ShowImport3DL()
        {
            MainApplicationViewUris.ShowImport3DL();
        }

        public void ShowExport3DL()
        {
            MainApplicationViewUris.ShowExport3DL();
        }

        public void ShowFolderBrowserDialog(string name)
        {
            if ((name ?? "") == "CachePath")
            {
                MainApplicationViewUris.ShowFolderBrowserDialog(delegate(string folderPath) {
                    // A cache folder is refused when its text begins with the NAS cache path or
                    // when it is three characters or fewer, such as a drive root like E:\. The
                    // popup then names the NAS path.
                    if ((folderPath.IndexOf(nasCachePath) == 0) || (folderPath.Length <= 3))
                    {
                        MainApplicationViewUris.NLogPopup(string.Format((string) Application.Current.Resources["RequireAppendOrSpecifiedDir"], this.nasCachePath));
                    }
                    else
                    {
                        this.CachePath = folderPath;
                    }
                });
            }
            else
            {
                // Any other name, including null, routes the chosen folder to NASCachePath without
                // checks.
                MainApplicationViewUris.ShowFolderBrowserDialog(folderPath => this.NASCachePath = folderPath);
            }
        }

        public void ShowCachePath()
        {
            // The folder is created first so the shell has something to open even before anything
            // was cached.
            Directory.CreateDirectory(this.CachePath);
            Process.Start(new ProcessStartInfo(this.CachePath)
            {
                UseShellExecute = true
            });
        }

        public void CacheClear()
        {
            // Everything after the confirmation runs in the callback, and only when the user
            // answers Yes.
            MainApplicationViewUris.MessageBoxPopup((string) Application.Current.Resources["CacheCleanQuestionTip"], MessageBoxButton.YesNo, MessageBoxImage.Question, delegate(MessageBoxResult x) {
                if (x == MessageBoxResult.Yes)
                {
                    string str = "";
                    string cachePath = this.CachePath;
                    string[] strArray2 = new string[] { "asp", "bmp", "gif", "jpeg", "jpg", "lrcat", "lvi", "lyk", "lys", "lyv", "lyx", "psd", "png", "tiff" };
                    // The stored path gets a trailing backslash when it lacks one and keeps it in
                    // memory. The pattern expects the separator right after the prefix.
                    if (!ApplicationWorker.Storage.Application.CachePath.EndsWith(@"\"))
                    {
                        str = @"\";
                    }
                    ApplicationWorker.Storage.Application.CachePath = ApplicationWorker.Storage.Application.CachePath + str;
                    // The local copy receives the same str, which is a backslash only when the
                    // stored path had lacked one.
                    if (!cachePath.EndsWith(@"\"))
                    {
                        cachePath = cachePath + str;
                    }
                    // The regex is built from the stored path, escaped so that its backslashes and
                    // characters such as '.', '(' and '+' match themselves. The pattern matches a
                    // subfolder of one alphanumeric character, then any character, then two
                    // alphanumeric characters, and then a file ending in dat or one of the listed
                    // extensions.
                    string pattern = $@"^{Regex.Escape(ApplicationWorker.Storage.Application.CachePath)}[0-9a-zA-Z]{{1}}.[0-9a-zA-Z]{{2}}\\{{1}}.*.(dat";
                    foreach (string str3 in strArray2)
                    {
                        pattern = pattern + $@"|{str3}";
                    }
                    // With a stored path of D:\Cache\ the pattern becomes
                    // ^D:\\Cache\\[0-9a-zA-Z]{1}.[0-9a-zA-Z]{2}\\{1}.*.(dat|asp|...|tiff)$.
                    // D:\Cache\a\bc\x.png matches, because the unescaped dot takes the backslash
                    // after a, while D:\Cache\x.png does not. Matching is case-sensitive, so X.PNG
                    // is kept.
                    pattern = pattern + ")$";
                    Regex regex = new Regex(pattern);
                    // All subfolders are scanned; a folder not made yet is made (and is empty).
                    Directory.CreateDirectory(cachePath);
                    foreach (string str4 in Directory.GetFiles(cachePath, "*", SearchOption.AllDirectories))
                    {
                        // Files are found under the local copy of CachePath, but the pattern and
                        // the thumbnail keys use the stored path, so the path text is rewritten
                        // before matching.
                        string strA = str4.Replace(cachePath, ApplicationWorker.Storage.Application.CachePath);
                        // A file is deleted when the rebased path matches the cache pattern.
                        if (regex.IsMatch(strA))
                        {
                            File.Delete(str4);
                            // The thumbnail entry is looked up by the rewritten path and removed
                            // after the file is gone.
                            ThumbnailCache.Instance.Remove(Thumbnail.GetCacheKey(strA), true);
                        }
                    }
                    // The popup appears only after the whole scan has finished.
                    MainApplicationViewUris.NLogPopup(Application.Current.Resources["CacheCleanBeginTip"].ToString());
                }
            });
        }

        /// <summary>
        /// Each assignment raises a notification, which HandlePropertyChanged turns into a save of
        /// the settings.
        /// </summary>
        public string CachePath
        {
            get { return this.cachePath; }
            set
            {
                this.cachePath = value;
                base.NotifyOfPropertyChange("CachePath");
            }
        }

        /// <summary>
        /// As with CachePath, each assignment ends up saved through HandlePropertyChanged.
        /// </summary>
        public string NASCachePath
        {
            get { return this.nasCachePath; }
            set
            {
                this.nasCachePath = value;
                base.NotifyOfPropertyChange("NASCachePath");
            }
        }
    }
}
