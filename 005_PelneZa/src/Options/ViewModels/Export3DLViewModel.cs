/*
 * Lists the material libraries, each with a checkbox, and copies the checked ones into a folder
 * the user picks. The constructor turns each entry of Material3DData.MaterialCount into a
 * MaterialData row. The folder dialog callback copies the files on a worker task, while
 * ExportTotal and ExportCount report progress.
 */
using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PelneZa.Options.ViewModels
{
    public class Export3DLViewModel : Screen
    {
        private ObservableCollection<MaterialData> materialCollections;
        private string exportPath;
        private int exportCount;
        private int exportTotal;

        public Export3DLViewModel()
        {
            this.materialCollections = new ObservableCollection<MaterialData>();
            Material3DData data = new Material3DData();
            foreach (KeyValuePair<string, int> pair in data.MaterialCount)
            {
                this.MaterialCollections.Add(new MaterialData(pair.Key, pair.Value));
            }
        }

        /// <summary>
        /// 选择导出目录，把选中的材质库（材质库目录下的同名子目录）复制过去；ExportTotal 为要导出的文件数，ExportCount 为已导出的
        /// </summary>
        public void SelectedExportDirectory()
        {
            MainApplicationViewUris.ShowFolderBrowserDialog(delegate (string folderPath) {
                this.ExportPath = folderPath;
                string materialDirectory = ApplicationWorker.Storage.Application.MaterialDirectory;
                // The checked libraries are resolved before the task starts, so ticking boxes
                // during the copy changes nothing. A name with no folder under the material
                // directory is dropped.
                List<string> libraries = this.MaterialCollections.Where(m => m.Checked).Select(m => Path.Combine(materialDirectory, m.Name)).Where(Directory.Exists).ToList();
                Task.Run(delegate {
                    // Listing every file first sets ExportTotal before any copy starts, so
                    // progress is ExportCount out of a known total. An empty selection gives 0 of
                    // 0.
                    List<string> files = libraries.SelectMany(l => Directory.GetFiles(l, "*", SearchOption.AllDirectories)).ToList();
                    this.ExportCount = 0;
                    this.ExportTotal = files.Count;
                    foreach (string file in files)
                    {
                        // Keeps the path relative to the material directory: with M:\Lib and the
                        // file M:\Lib\Wood\a.lvi, the copy lands at <folder>\Wood\a.lvi.
                        string dest = Path.Combine(folderPath, file.Substring(materialDirectory.Length).TrimStart('\\', '/'));
                        Directory.CreateDirectory(Path.GetDirectoryName(dest));
                        // A file already at the destination is overwritten.
                        File.Copy(file, dest, true);
                        this.ExportCount++;
                    }
                });
            });
        }

        public ObservableCollection<MaterialData> MaterialCollections
        {
            get { return this.materialCollections; }
            set
            {
                this.materialCollections = value;
                base.NotifyOfPropertyChange("MaterialCollections");
            }
        }

        public string ExportPath
        {
            get { return this.exportPath; }
            set
            {
                this.exportPath = value;
                base.NotifyOfPropertyChange("ExportPath");
            }
        }

        public int ExportCount
        {
            get { return this.exportCount; }
            set
            {
                this.exportCount = value;
                base.NotifyOfPropertyChange("ExportCount");
            }
        }

        public int ExportTotal
        {
            get { return this.exportTotal; }
            set
            {
                this.exportTotal = value;
                base.NotifyOfPropertyChange("ExportTotal");
            }
        }
    }
}
