/*
 * Holds the storage settings screen's state: a list of disks built from DiskInfo, the cache path
 * and the storage priority. It writes the user's disk choices into the shared
 * ConfigHelper.Instance settings. UpdateDrive runs on construction with init true and again each
 * time the view loads; it rebuilds the disk list and marks a disk checked when a stored path lies
 * on it. DriveChecked keeps the watcher list and LargeStorePaths in step with the checked disks,
 * while a per-disk property-change handler unchecks a single selected removable or network disk.
 * The other public methods open Explorer on drive, storage or cache folders, or let the user pick
 * a new folder through a folder dialog.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 选项视图模型
    /// </summary>
    public class StorageSettingsViewModel : Caliburn.Micro.Screen
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public StorageSettingsViewModel()
        {
            DriveInfoCollections = new ObservableCollection<DiskData>();
            // CachePath starts from the configured local cache folder; filling the disk list is
            // left to the other constructor or to view load, so the list starts empty here.
            CachePath = ConfigHelper.Instance.LocalCacheFolder;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StorageSettingsViewModel(bool init) : this()
        {
            // With init false the disk list stays empty until the view loads and OnViewLoaded
            // fills it.
            if (init)
                UpdateDrive();
        }
        #endregion

        #region Event

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Re-reading the disks on each load picks up drives attached or removed since the
            // screen was last shown.
            UpdateDrive();
        }
        #endregion

        #region Property
        /// <summary>
        /// Latest snapshot built by UpdateDrive; the bound collection is reconciled against it by
        /// Name.
        /// </summary>
        private List<DiskData> driveInfoList;
        private ObservableCollection<DiskData> m_DriveInfoCollections;
        /// <summary>
        /// Plain field with no change notification; the per-disk handler compares it to SmallSpace.
        /// </summary>
        private DiskPriorit m_StoragePriorit;
        private string m_CachePath;
        private string m_NASCachePath;

        /// <summary>
        /// 驱动信息列表
        /// </summary>
        public ObservableCollection<DiskData> DriveInfoCollections
        {
            get => m_DriveInfoCollections;
            set => m_DriveInfoCollections = value;
        }

        /// <summary>
        /// 储存优先级
        /// </summary>
        public DiskPriorit StoragePriorit
        {
            get => m_StoragePriorit;
            set => m_StoragePriorit = value;
        }

        /// <summary>
        /// 缓存路径
        /// </summary>
        public string CachePath
        {
            get => m_CachePath;
            // Among these properties only CachePath raises a change notification, so a bound view
            // sees later changes to it but not to the others.
            set { m_CachePath = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// NAS缓存路径
        /// </summary>
        public string NASCachePath
        {
            get => m_NASCachePath;
            set => m_NASCachePath = value;
        }
        #endregion

        #region Func

        /// <summary>
        /// CanClose
        /// </summary>
        public override Task<bool> CanCloseAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // Adds no close guard; the base decision is returned unchanged.
            return base.CanCloseAsync(cancellationToken);
        }
        #endregion

        #region Method
        /// <summary>
        /// Subscribed to each DiskData's PropertyChanged in UpdateDrive, so it runs on any property
        /// change of any listed disk, not on collection changes.
        /// </summary>
        private void DriveInfoCllections_CollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Acts only when priority is not SmallSpace and exactly one disk has DiskState 1; with
            // zero, two or more such disks nothing changes.
            if (m_StoragePriorit != DiskPriorit.SmallSpace && DriveInfoCollections.Where(w => w.DiskState == 1).Count() == 1)
            {
                var selectDisk = DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault();
                // A lone removable or network disk is not kept as the store: it is unchecked,
                // LargeStorePaths falls back to one empty entry and its watcher is removed.
                if (selectDisk.DiskType == DiskType.Removable || selectDisk.DiskType == DiskType.Network)
                {
                    DriveInfoCollections.FirstOrDefault(w => w == selectDisk).IsCheck = false;
                    ConfigHelper.Instance.LargeStorePaths = new string[] { string.Empty };
                    ConfigHelper.Instance.RemoveWatcher(new StoragePathModel() { DiskType = DiskType.Local, Folder = selectDisk.VolumeLabel, Path = selectDisk.FullName + "Pixiv" });
                }
            }
        }

        public void UpdateDrive()
        {
            // 磁盘列表：选中的是存储目录所在的磁盘
            var storePaths = ConfigHelper.Instance.LargeStorePaths.Where(p => !string.IsNullOrEmpty(p)).ToList();
            // Checked is set when any non-empty stored path starts with the device id plus a
            // backslash, ignoring case: DeviceId D: gives D:\, which matches a stored d:\Pixiv but
            // not C:\Pixiv.
            driveInfoList = DiskInfo.GetDiskInfo(true).Select(d => new DiskData
            {
                Name = d.Path,
                VolumeLabel = d.Name,
                Path = d.DeviceId + @"\",
                TotalSize = d.TotalSize,
                FreeSize = d.FreeSize,
                UsedSize = d.UsedSize,
                DiskType = d.Type,
                External = d.Type != DiskType.Local,
                Checked = storePaths.Any(p => p.StartsWith(d.DeviceId + @"\", StringComparison.OrdinalIgnoreCase))
            }).ToList();
            // Disks no longer reported are removed first; ToList copies the matches so the
            // collection is not changed while it is being enumerated.
            foreach (var old in DriveInfoCollections.Where(x => !driveInfoList.Any(d => d.Name == x.Name)).ToList())
                RemoveDriveInfo(old);
            foreach (var disk in driveInfoList)
            {
                // A disk already listed by Name keeps its existing object, so its Checked value
                // and sizes from the earlier snapshot stay as they were and it is not subscribed
                // twice.
                if (DriveInfoCollections.Any(x => x.Name == disk.Name))
                    continue;
                // Only newly added disks get the handler, so each listed disk is subscribed once.
                disk.PropertyChanged += DriveInfoCllections_CollectionChanged;
                AddDriveInfo(disk);
            }
        }

        private void RemoveDriveInfo(DiskData a)
        {
            // Matching is by Name but removal is by reference; UpdateDrive passes the listed
            // object itself.
            if (DriveInfoCollections.Count(x => x.Name == a.Name) > 0)
            {
                DriveInfoCollections.Remove(a);
            }
        }

        private void AddDriveInfo(DiskData a)
        {
            // The Name guard keeps the collection free of duplicate disks.
            if (DriveInfoCollections.Count(x => x.Name == a.Name) <= 0)
            {
                DriveInfoCollections.Add(a);
            }
        }

        /// <summary>
        /// 驱动选中事件
        /// </summary>
        /// <param name="disk"></param>
        public void DriveChecked(DiskData disk)
        {
            // The watcher path is the disk's FullName joined to the storage folder setting with no
            // separator added.
            var path = disk.FullName + ConfigHelper.Instance.RalriLiaStorageFolder;
            // IsCheck must already hold the new state when this runs, since it decides whether the
            // watcher is added or removed.
            if (disk.IsCheck)
                ConfigHelper.Instance.Watchers.Add(new StoragePathModel() { DiskType = disk.DiskType, Folder = disk.VolumeLabel, Path = path });
            else
                ConfigHelper.Instance.RemoveWatcher(new StoragePathModel() { DiskType = disk.DiskType, Folder = disk.VolumeLabel, Path = path });
            // 存储目录为选中磁盘上的存储目录；都未选中时为一个空项
            var paths = DriveInfoCollections.Where(w => w.IsCheck).Select(w => w.FullName + ConfigHelper.Instance.RalriLiaStorageFolder).ToArray();
            // LargeStorePaths is rebuilt from every checked disk rather than patched; with none
            // checked it becomes a one-element array holding an empty string, which UpdateDrive
            // filters out.
            ConfigHelper.Instance.LargeStorePaths = paths.Length > 0 ? paths : new string[] { string.Empty };
        }


        /// <summary>
        /// 显示储存位置
        /// </summary>
        /// <param name="disk"></param>
        public void ShowStoragePath(DiskData disk)
        {
            Process.Start("explorer.exe", disk.FullName + "Pixiv");
        }

        /// <summary>
        /// 显示缓存位置
        /// </summary>
        public void ShowCachePath()
        {
            Process.Start("explorer.exe", ConfigHelper.Instance.LocalCacheFolder);
        }

        /// <summary>
        /// 选择缓存路径
        /// </summary>
        public void ShowFolderBrowserDialog()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            // The dialog starts on the first disk with DiskState 1 when there is one.
            if (DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault() != null)
                folderBrowserDialog.SelectedPath = DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault().FullName;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Cancelling, or choosing the same folder as that disk's FullName, leaves every
                // setting untouched.
                if (folderBrowserDialog.SelectedPath != DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault()?.FullName)
                {
                    // The old disk is captured before CachePath and the store paths change,
                    // because the watcher removal below needs it.
                    var changeDrive = DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault();
                    CachePath = folderBrowserDialog.SelectedPath;

                    // The old drive's watcher (when a drive was checked) is removed before the store path is replaced. The
                    // folder is the label of the first drive that shares the changed drive's type.
                    if (changeDrive != null)
                        ConfigHelper.Instance.RemoveWatcher(new StoragePathModel()
                        {
                            Folder = DriveInfoCollections.Where(x => x.DiskType == changeDrive.DiskType).FirstOrDefault().VolumeLabel,
                            Path = changeDrive.FullName + "Pixiv"
                        });
                    ConfigHelper.Instance.LargeStorePaths = new string[] { string.Empty };

                    // The store ends up as the single chosen folder, replacing any earlier list of
                    // checked disks.
                    ConfigHelper.Instance.LargeStorePaths = new string[] { folderBrowserDialog.SelectedPath };
                }
                else
                    return;
            }
        }

        /// <summary>
        /// 导出部分文件到外部文件夹
        /// </summary>
        public void ShowExportStorage()
        {
            // The path is quoted so Explorer takes a folder with spaces as one argument; with no
            // DiskState 1 disk the null-conditional leaves nothing between the quotes.
            Process.Start("explorer.exe", $"\"{DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault()?.FullName}\"");
        }

        /// <summary>
        /// 导入内部文件夹到储存器
        /// </summary>
        public void ShowImportStorage()
        {
            // Import is handed to MainApplicationViewUris instead of Explorer.
            MainApplicationViewUris.ShowImportStorage();
        }

        /// <summary>
        /// 导入3DL到外部文件夹
        /// </summary>
        public void ShowImport3DL()
        {
            // Opens the same Explorer target as ShowExportStorage.
            Process.Start("explorer.exe", $"\"{DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault()?.FullName}\"");
        }

        /// <summary>
        /// 导出3DL到内部文件夹
        /// </summary>
        public void ShowExport3DL()
        {
            // Opens the same Explorer target as ShowExportStorage.
            Process.Start("explorer.exe", $"\"{DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault()?.FullName}\"");
        }

        /// <summary>
        /// 按容量降序
        /// </summary>
        public string LargerDrives()
        {
            // Takes the checked drive that sorts first by FormatFreeSize in descending order. For
            // a drive with FullName "D:\", the result is "S_D:\Pixiv".
            return $"S_{DriveInfoCollections.Where(w => w.IsCheck == true).OrderByDescending(p => p.FormatFreeSize).FirstOrDefault().FullName}Pixiv";
        }

        /// <summary>
        /// 储存位置
        /// </summary>
        public string StoragePath()
        {
            // Needs a disk with DiskState 1; otherwise FirstOrDefault returns null and reading
            // FullName throws a NullReferenceException.
            return DriveInfoCollections.Where(w => w.DiskState == 1).FirstOrDefault().FullName + ConfigHelper.Instance.RalriLiaStorageFolder;
        }

        
        #endregion

        #region WindowHandle
        private void StorageSettingsViewModel_Loaded()
        {
        }

        private bool DriveInfoCollections_Filter(DiskData a)
        {
            // Accepts every disk.
            return true;
        }
        #endregion
    }

}
