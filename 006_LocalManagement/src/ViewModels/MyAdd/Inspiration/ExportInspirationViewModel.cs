/*
 * View model for a dialog that copies each listed item's "sketch_desktop" folders into a new
 * timestamped folder under a user-chosen path. LoadData fills ResList and sets IsFinishInit, which
 * StartExporting requires. SelectFolder sets ExportPath. StartExporting checks login, readiness,
 * the path and the list, then copies on a worker task while reporting progress through
 * OperationText and ExportCount. IsExporting blocks a second export and any reload while copying
 * runs.
 */
using Aliyun.OSS;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public class ExportInspirationViewModel : ScreenEx
    {
        private static ExportInspirationViewModel _instance;

        public ExportInspirationViewModel()
        {
            this.ResList = new ObservableCollection<ThingInfo>();
        }

        public static ExportInspirationViewModel Instance
        {
            get
            {
                // Created on first access; later calls return that same object.
                return _instance ?? (_instance = new ExportInspirationViewModel());
            }
        }

        private bool _isFinishInit;
        public bool IsFinishInit
        {
            get { return _isFinishInit; }
            set { _isFinishInit = value; }
        }

        private ObservableCollection<ThingInfo> _resList;
        public ObservableCollection<ThingInfo> ResList
        {
            get => _resList;
            set => Set(ref _resList, value);
        }

        private int _localCount;
        public int LocalCount
        {
            get => _localCount;
            set => Set(ref _localCount, value);
        }

        private int _exportCount;
        public int ExportCount
        {
            get => _exportCount;
            set => Set(ref _exportCount, value);
        }

        private string _OperationText;
        public string OperationText
        {
            get => _OperationText;
            set => Set(ref _OperationText, value);
        }

        private bool _isExporting;
        public bool IsExporting
        {
            get => _isExporting;
            set => Set(ref _isExporting, value);
        }


        private string _exportPath;
        public string ExportPath
        {
            get => _exportPath;
            set => Set(ref _exportPath, value);
        }

        /// <summary>
        /// 开始导出
        /// </summary>
        public async void StartExporting()
        {

            if (await GlobalCache.EnsureLogin() == false)
            {
                return;
            }

            // Stays false until LoadData finishes with a non-null list, so an export cannot start
            // on a cleared or half-filled list.
            if (!IsFinishInit)
            {
                ShowSnackMsg($"当前INSPI信息未初始化完成，操作终止");
                return;
            }

            if (IsExporting)
            {
                ShowSnackMsg($"当前正在导出中...");
                return;
            }

            if (string.IsNullOrEmpty(ExportPath))
            {
                ShowSnackMsg($"导出路径不能为空");
                return;
            }

            if (!Directory.Exists(ExportPath))
            {
                ShowSnackMsg("导出路径[" + ExportPath + "]不存在");
                return;
            }

            if (ResList.Any() == false)
            {
                ShowSnackMsg($"当前没有需要导出的INSPI数据");
                return;
            }

            // Each run writes to a new folder stamped to the second, e.g. INSPI_20240105093012, so
            // earlier exports are left untouched.
            var exportRootPath = Path.Combine(ExportPath, string.Format("INSPI_{0:yyyyMMddHHmmss}", DateTime.Now));
            try
            {
                if (!Directory.Exists(exportRootPath))
                {
                    Directory.CreateDirectory(exportRootPath);
                }
            }
            catch (Exception ex)
            {
                ShowSnackMsg("创建导出目录[" + exportRootPath + "]失败：" + ex.Message);
                return;
            }

            // Set only after every check has passed, so an early return never leaves the flag
            // stuck on true.
            IsExporting = true;
            ExportCount = 0;

            OperationThings("准备导出INSPI");

            var successCount = await Task.Run(() =>
            {
                var count = 0;

                foreach (var item in ResList)
                {
                    // Counts items attempted, not items copied; failures still advance it.
                    ExportCount++;

                    try
                    {
                        OperationThings("开始导出INSPI", item.ResPath);

                        var localFilePath = item.ResPath;
                        // Takes the text before the first underscore as the prefix, e.g.
                        // "A12_chair" gives "A12"; a name with no underscore is used whole.
                        var inspirationCode = item.ResName.Split('_')[0];

                        // Searches the whole tree under the item's path, so nested matches are
                        // found too.
                        var copyRoolPath = Directory.GetDirectories(localFilePath, "sketch_desktop", SearchOption.AllDirectories);

                        if (copyRoolPath.Length == 1)
                        {
                            var copySourcePath = copyRoolPath.First();

                            // A single match is copied straight under the export root, e.g.
                            // "A12sketch_desktop".
                            var copyToDestPath = Path.Combine(exportRootPath, inspirationCode + Path.GetFileName(copySourcePath));

                            KuCommonLibrary.CommonHelper.CopyFolder(copySourcePath, copyToDestPath, true);
                        }
                        else
                        {
                            // Several matches go into a subfolder named by the prefix, with a
                            // 1-based suffix per match, e.g. A12/A12sketch_desktop_1 and
                            // A12/A12sketch_desktop_2. With no match, this branch only creates the
                            // empty subfolder, and the item still counts as a success.
                            var inspirationRootPath = Path.Combine(exportRootPath, inspirationCode);
                            Directory.CreateDirectory(inspirationRootPath);

                            var matchIndex = 0;
                            foreach (var dirInfo in copyRoolPath)
                            {
                                matchIndex++;
                                var destInfo = Path.Combine(inspirationRootPath, inspirationCode + Path.GetFileName(dirInfo) + "_" + matchIndex);

                                KuCommonLibrary.CommonHelper.CopyFolder(dirInfo, destInfo, true);
                            }
                        }

                        count++;
                    }
                    catch (Exception ex)
                    {
                        // A failing item is skipped and left out of count, so the rest of the list
                        // still gets exported.
                        continue;
                    }
                }

                return count;
            });

            IsExporting = false;

            // The failure total is the list size minus the items that finished without an
            // exception.
            if (successCount != ResList.Count)
            {
                OperationThings(string.Format("完成导出INSPI，成功{0}条，失败{1}条", successCount, ResList.Count - successCount));
            }
            else
            {
                OperationThings("完成导出INSPI");
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            this.TryClose();
        }

        /// <summary>
        /// 选择导出文件夹
        /// </summary>
        public void SelectFolder()
        {
            string folderPath = ExportPath;
            if (FileUtil.SelectFolder("选择文件夹", ref folderPath) == false)
            {
                return;
            }

            ExportPath = folderPath;
        }

        /// <summary>
        /// 加载当前INSPI
        /// </summary>
        public void LoadData(List<ThingInfo> resList)
        {
            // Ignored while an export runs, because the worker task is still iterating ResList.
            if (IsExporting)
            {
                return;
            }

            IsFinishInit = false;
            OperationThings("开始初始化数据");

            ResList.Clear();
            // A null list leaves ResList empty, IsFinishInit false and LocalCount at its old
            // value.
            if (resList == null)
            {
                return;
            }
            ResList.AddRange(resList);

            ExportCount = 0;
            LocalCount = resList.Count;

            OperationThings("完成初始化数据");

            IsFinishInit = true;
        }

        /// <summary>
        /// 操作项目
        /// </summary>
        /// <param name="actionText"></param>
        /// <param name="instanceName"></param>
        private void OperationThings(string actionText, string instanceName = null)
        {
            // instanceName defaults to null, which string concatenation treats as empty, so the
            // action text shows alone.
            OperationText = actionText + instanceName;
        }

    }
}
