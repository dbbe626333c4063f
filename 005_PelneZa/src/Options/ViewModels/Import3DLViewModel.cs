/*
 * Runs the import of a material library from a chosen folder into the material directory and
 * mirrors the progress of the shared ImportJob. The constructor only sets up its state, the list
 * of ready drives and a guessed import path, when no job exists or the job's shared memory reports
 * Ready. The import path comes from a folder dialog or a drop. It is stored in three places: this
 * view model, the application settings and the job's shared memory. BeginImport starts the job
 * with a callback that copies the shared counters into bound properties, and HandlePropertyChanged
 * raises the notifications that bindings depend on.
 */
using Caliburn.Micro;
using PelneZa.Models.Setting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace PelneZa.Options.ViewModels
{
    public class Import3DLViewModel : Screen
    {
        private CancellationTokenSource cancellationTokenSource;
        private List<string> importFiles;
        private int importCount;
        private int importTotal;
        private string importPath;
        private long importRemainder;
        private ObservableCollection<DiskData> driveInfoCollections;
        private ImportStatus status;
        private int importSuccess;
        private int importFailed;
        private int importExist;
        private bool beginDisable;
        private string beginContent;
        private RelayCommand showExplorerCommand;

        public Import3DLViewModel()
        {
            try
            {
                // When a job exists in any other state nothing is set up and the handler is not
                // attached, so no derived notifications are raised.
                if ((ImportJob.Instance == null) || (ImportJob.Instance.ImportSharedMemory.Status == ImportStatus.Ready))
                {
                    this.ImportPath = ImportJob.Instance?.ImportSharedMemory.ImportPath;
                    // Only drives that report IsReady are listed, each wrapped in a DiskData.
                    this.DriveInfoCollections = new ObservableCollection<DiskData>(from p in MaterialOptions.GetDriveInfos(Environment.GetLogicalDrives(), false)
                                                 where p.IsReady
                                                 select p into o
                                                 select new DiskData(o));
                    if (!ApplicationWorker.Storage.Application.ImportStrategySet)
                    {
                        foreach (DiskData local in this.DriveInfoCollections)
                        {
                            string candidatePath = ImportJob.Instance?.MaterialSecretRetrieveCode(local.Name);
                            // A candidate is taken only if its file exists, the drive's free space
                            // exceeds the file's length, and no path is set yet. The first fitting
                            // drive in enumeration order therefore wins, and a path already held
                            // in shared memory is kept. For example, a 2 GB file on a drive with 1
                            // GB free is skipped.
                            if (((candidatePath != null) && File.Exists(candidatePath) && (local.AvailableFreeSpace > new System.IO.FileInfo(candidatePath).Length)) && (this.ImportPath == null))
                            {
                                this.ImportPath = candidatePath;
                            }
                        }
                    }
                    this.PropertyChanged += new PropertyChangedEventHandler(this.HandlePropertyChanged);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the view model is still created,
                // perhaps only partly set up.
                GlobalInfo.Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// An ImportPath change refreshes EnableState, and a ReceiveCount change refreshes every
        /// progress name so bound controls read them again. None of the names raised here match
        /// either branch, so the handler does not recurse.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (propertyName != null)
            {
                if (!(propertyName == "ImportPath"))
                {
                    if (propertyName == "ReceiveCount")
                    {
                        try
                        {
                            base.NotifyOfPropertyChange("Status");
                            base.NotifyOfPropertyChange("ImportTotal");
                            base.NotifyOfPropertyChange("ImportCount");
                            base.NotifyOfPropertyChange("ManualPutImport");
                            base.NotifyOfPropertyChange("ImportRemainder");
                            base.NotifyOfPropertyChange("ImportSuccess");
                            base.NotifyOfPropertyChange("ImportFailed");
                            base.NotifyOfPropertyChange("ImportExist");
                            base.NotifyOfPropertyChange("ImportSpeed");
                            base.NotifyOfPropertyChange("ImportCostTime");
                        }
                        catch (Exception exception)
                        {
                            GlobalInfo.Log.Error(exception);
                        }
                    }
                }
                else
                {
                    base.NotifyOfPropertyChange("EnableState");
                }
            }
        }

        public void DragImportFiles(DragEventArgs e)
        {
            // 拖入的第一个文件夹（或材质库包）作为导入目录，与选择目录一样存到三处
            if (e.Data.GetData(DataFormats.FileDrop) is string[] paths && paths.Length > 0)
            {
                // Other dropped items are ignored.
                this.ImportPath = paths[0];
                ApplicationWorker.Storage.Application.ImportPath = this.ImportPath;
                ImportJob.Instance.ImportSharedMemory.ImportPath = this.ImportPath;
            }
        }

        public void SelectedImportFiles()
        {
            // The shared IsSelected flag stops a second dialog from opening while one is shown. It
            // is set before the dialog and cleared after either a choice or a cancel.
            if ((ImportJob.Instance != null) && !ImportJob.Instance.ImportSharedMemory.IsSelected)
            {
                ImportJob.Instance.ImportSharedMemory.SetSelected(true);
                FolderBrowserDialog dialog = new FolderBrowserDialog
                {
                    ShowNewFolderButton = false
                };
                // The dialog starts at the current path only when that folder exists.
                if (Directory.Exists(this.ImportPath))
                {
                    dialog.SelectedPath = this.ImportPath;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (ImportJob.Instance == null)
                    {
                        throw new ApplicationException((string) Application.Current.Resources["NotEnoughMemoryTip"]);
                    }
                    // While the job is not stopped the user sees a notice, yet the selected path
                    // is still applied below.
                    if (ImportJob.Instance.ImportStatus != ThreadState.Stopped)
                    {
                        MainApplicationViewUris.OtherDialogPopup((string) Application.Current.Resources["ExportNotStopQuestionTip"], (string) Application.Current.Resources["MessageBoxTitle"], MainApplicationViewUris.OtherDialogButtons.OK);
                    }
                    int stringLength = dialog.SelectedPath.Length;
                    // Trailing backslashes are removed one at a time: E:\Lib\ becomes E:\Lib, and
                    // a drive root E:\ becomes E:.
                    while (dialog.SelectedPath.Substring(stringLength - 1, 1) == @"\")
                    {
                        dialog.SelectedPath = dialog.SelectedPath.Substring(0, stringLength - 1);
                        stringLength = dialog.SelectedPath.Length;
                    }
                    this.ImportPath = dialog.SelectedPath;
                    ApplicationWorker.Storage.Application.ImportPath = this.ImportPath;
                    ImportJob.Instance.ImportSharedMemory.ImportPath = this.ImportPath;
                }
                else
                {
                    GlobalInfo.Log.Info("User open folder browser dialog, but cancel.");
                }
                ImportJob.Instance.ImportSharedMemory.SetSelected(false);
            }
        }

        public void BeginImport()
        {
            // 没有导入目录或已在导入时不开始
            if (string.IsNullOrEmpty(this.ImportPath) || ImportJob.Instance.ImportStatus == ThreadState.Running)
            {
                return;
            }
            // The button stays disabled until the callback reports a status other than Importing.
            this.BeginDisable = true;
            ImportJob.Instance.ImportSharedMemory.ImportPath = this.ImportPath;
            // The job calls this callback to report progress; each call reads the counters again
            // from its ImportSharedMemory.
            ImportJob.Instance.Start(this.ImportPath, ApplicationWorker.Storage.Application.MaterialDirectory, delegate {
                ImportSharedMemory memory = ImportJob.Instance.ImportSharedMemory;
                this.ImportTotal = memory.Total;
                this.ImportCount = memory.Count;
                this.ImportSuccess = memory.Success;
                this.ImportFailed = memory.Failed;
                this.ImportExist = memory.Exist;
                // The remainder is derived rather than read: a Total of 120 and a Count of 45 give
                // 75.
                this.ImportRemainder = memory.Total - memory.Count;
                this.Status = memory.Status;
                this.BeginDisable = memory.Status == ImportStatus.Importing;
            });
        }

        public void CancelImport()
        {
            // Closes the screen, passing true as the dialog result.
            this.TryCloseAsync(true);
        }

        public void ViewLog()
        {
            // Only the log for the current hour is checked, named from the date and hour in
            // yyyy-MM-dd HH form, so a log from an earlier hour leads to the no-log popup.
            string logFilePath = string.Concat(ImportJob.Instance.ImportSharedMemory.LogDirectory, @"\", DateTime.Now.ToString("yyyy-MM-dd HH"), ".log");
            if (File.Exists(logFilePath))
            {
                // The shell opens the log with its associated program, and WaitForExit keeps this
                // delegate running until that process ends.
                MainApplicationViewUris.Winform(delegate {
                    using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                    {
                        process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                        process.StartInfo.UseShellExecute = true;
                        process.StartInfo.FileName = logFilePath;
                        process.StartInfo.CreateNoWindow = true;
                        process.Start();
                        process.WaitForExit();
                    }
                });
            }
            else
            {
                MainApplicationViewUris.OtherDialogPopup((string) System.Windows.Application.Current.Resources["NoImportErrorLogTip"], (string) System.Windows.Application.Current.Resources["MessageBoxTitle"], MainApplicationViewUris.OtherDialogButtons.OK);
            }
        }

        private void StopImportAndClose()
        {
            ImportJob job = ImportJob.Instance;
            if (job.ImportStatus == ThreadState.Running)
            {
                // Setting the shared status to Wait is the request for a running job to stop.
                job.ImportSharedMemory.Status = ImportStatus.Wait;
            }
            // The loop polls every second, at least once, until the job leaves Running, and blocks
            // the calling thread until then, before the view is hidden.
            do
            {
                Task.Delay(1000).Wait();
            }
            while (job.ImportStatus == ThreadState.Running);
            MainApplicationViewUris.HideImport3DLibrary();
        }

        /// <summary>
        /// This and the other counters are filled from the Start callback, and each setter raises
        /// its own notification.
        /// </summary>
        public int ImportCount
        {
            get { return this.importCount; }
            set
            {
                this.importCount = value;
                base.NotifyOfPropertyChange("ImportCount");
            }
        }

        public int ImportTotal
        {
            get { return this.importTotal; }
            set
            {
                this.importTotal = value;
                base.NotifyOfPropertyChange("ImportTotal");
            }
        }

        /// <summary>
        /// Once the handler is attached, setting this also raises EnableState through
        /// HandlePropertyChanged.
        /// </summary>
        public string ImportPath
        {
            get { return this.importPath; }
            set
            {
                this.importPath = value;
                base.NotifyOfPropertyChange("ImportPath");
            }
        }

        public long ImportRemainder
        {
            get { return this.importRemainder; }
            set
            {
                this.importRemainder = value;
                base.NotifyOfPropertyChange("ImportRemainder");
            }
        }

        public ObservableCollection<DiskData> DriveInfoCollections
        {
            get { return this.driveInfoCollections; }
            set
            {
                this.driveInfoCollections = value;
                base.NotifyOfPropertyChange("DriveInfoCollections");
            }
        }

        /// <summary>
        /// Copied from shared memory on each callback, and BeginDisable is derived from it at the
        /// same time.
        /// </summary>
        public ImportStatus Status
        {
            get { return this.status; }
            set
            {
                this.status = value;
                base.NotifyOfPropertyChange("Status");
            }
        }

        public int ImportSuccess
        {
            get { return this.importSuccess; }
            set
            {
                this.importSuccess = value;
                base.NotifyOfPropertyChange("ImportSuccess");
            }
        }

        public int ImportFailed
        {
            get { return this.importFailed; }
            set
            {
                this.importFailed = value;
                base.NotifyOfPropertyChange("ImportFailed");
            }
        }

        public int ImportExist
        {
            get { return this.importExist; }
            set
            {
                this.importExist = value;
                base.NotifyOfPropertyChange("ImportExist");
            }
        }

        public bool BeginDisable
        {
            get { return this.beginDisable; }
            set
            {
                this.beginDisable = value;
                base.NotifyOfPropertyChange("BeginDisable");
            }
        }

        public string BeginContent
        {
            get { return this.beginContent; }
            set
            {
                this.beginContent = value;
                base.NotifyOfPropertyChange("BeginContent");
            }
        }

        /// <summary>
        /// The command is created on first use and reused after that. It makes the material
        /// directory if missing and opens it through the shell.
        /// </summary>
        public RelayCommand ShowExplorerCommand =>
            this.showExplorerCommand ?? (this.showExplorerCommand = new RelayCommand(delegate (object p) {
                Directory.CreateDirectory(ApplicationWorker.Storage.Application.MaterialDirectory);
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(ApplicationWorker.Storage.Application.MaterialDirectory)
                {
                    UseShellExecute = true
                });
            }, null));
    }
}
