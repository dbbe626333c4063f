/*
 * Holds one entry of a single-item add form: its data type, the file and folder paths chosen for
 * it, an optional renderer list with a selection, and the compress and decompress options. Paths
 * come from drag and drop or a file dialog, and all of them go through AddPaths. AddPaths filters
 * and merges them in AddPathList, then AnalyseCompress decides which compress option to show, and
 * GetFileExtImage picks an icon. The owning FileViewModel is shared state: its Items are checked
 * so that no path is used by two entries, and it is flagged as modified after each change. Setting
 * IsCompress or IsDecompress through the property also writes that one value to the local plugin
 * config.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    /// <summary>
    /// Every mutable property writes through the inherited Set helper, and the derived text fields
    /// are fixed once in the constructor.
    /// </summary>
    public class RendererInfo : NotifyBase
    {
        private readonly DataType _dataType;
        private readonly string _suffix;
        private readonly string _dataTypeTip;
        private readonly string _fileFormatText;
        private readonly FileViewModel _fvm;

        private string _name;
        private ObservableCollection<PathInfo> _paths;
        private ObservableCollection<RendererTypeInfo> _renderers;
        private RendererTypeInfo _selRenderer;

        public RendererInfo(DataType dataType, IEnumerable<RendererTypeInfo> renderers, RendererTypeInfo selRenderer, FileViewModel fileVm)
        {
            _dataType = dataType;
            // The first suffix of the data type loses its leading dot and is upper-cased, so
            // ".xyz" becomes "XYZ". First throws if the data type has no suffixes. _dataType must
            // already be assigned, because the DataType property reads it here.
            _suffix = FileDropUtil.GetFileSuffixesInfo(DataType).First().TrimStart('.').ToUpper();
            // All suffixes are joined with the SupportExt message as the separator, and the
            // FileFmt message is appended after them.
            _fileFormatText = string.Join(ResourceHelper.GetMessage(ResourceKey.SupportExt), FileDropUtil.GetFileSuffixesInfo(DataType)) + ResourceHelper.GetMessage(ResourceKey.FileFmt);
            _dataTypeTip = $"{FileDropUtil.GetDropFileTip(dataType)}{ResourceHelper.GetMessage(ResourceKey.SelPathFile)}";

            // Paths is created before anything else, so ClearPath, AddPaths and AnalyseCompress
            // always have a collection to work with.
            Paths = new ObservableCollection<PathInfo>();
            // Without a renderer list, Renderers and SelRenderer both stay null and selRenderer is
            // ignored.
            if (renderers != null)
            {
                Renderers = new ObservableCollection<RendererTypeInfo>(renderers);
                SelRenderer = selRenderer;
            }

            // fileVm may be null. Every method that uses it checks for null first, and AddPathList
            // does nothing at all without it.
            _fvm = fileVm;
        }

        public DataType DataType => _dataType;
        public string FileSuffix => _suffix;
        public string DataTypeTip => _dataTypeTip;
        public string FileFormatText => _fileFormatText;
        public FileViewModel FileViewModel => _fvm;

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public ObservableCollection<PathInfo> Paths
        {
            get => _paths;
            set => Set(ref _paths, value);
        }

        public ObservableCollection<RendererTypeInfo> Renderers
        {
            get => _renderers;
            set => Set(ref _renderers, value);
        }

        public RendererTypeInfo SelRenderer
        {
            get => _selRenderer;
            set => Set(ref _selRenderer, value);
        }

        private bool _isDecompress;
        public bool IsDecompress
        {
            get => _isDecompress;
            // The property setter always persists the value. Calling SetIsDecompress with
            // isSaveConfig false applies a value, for example one loaded from the config, without
            // writing it back.
            set => SetIsDecompress(value, true);
        }
        public void SetIsDecompress(bool value, bool isSaveConfig)
        {
            Set(ref _isDecompress, value);
            //如果保存配置文件的话，那么就把这次修改的值也保存到解压配置文件中去
            if (isSaveConfig)
            {
                // Passing true selects the decompress element in SaveCompressConfig.
                SaveCompressConfig(true);
            }
        }

        private bool _isShowDecompress;
        public bool IsShowDecompress
        {
            get => _isShowDecompress;
            set => Set(ref _isShowDecompress, value);
        }

        private bool _isCompress;
        public bool IsCompress
        {
            get => _isCompress;
            set => SetIsCompress(value, true);
        }
        public void SetIsCompress(bool value, bool isSaveConfig)
        {
            Set(ref _isCompress, value);
            //如果保存配置文件的话，那么就把这次修改的值也保存到压缩配置文件中去
            if (isSaveConfig)
            {
                // Passing false selects the compress element in SaveCompressConfig.
                SaveCompressConfig(false);
            }
        }

        private bool _isShowCompress;
        public bool IsShowCompress
        {
            get => _isShowCompress;
            set => Set(ref _isShowCompress, value);
        }

        private BitmapSource _fileExtImage;
        public BitmapSource FileExtImage
        {
            get => _fileExtImage;
            set => Set(ref _fileExtImage, value);
        }

        /// <summary>
        /// Resets the name, paths, icon and both option flags shown in the form. IsCompress,
        /// IsDecompress and SelRenderer keep their values.
        /// </summary>
        public void ClearPath()
        {
            Name = "";
            Paths.Clear();
            FileExtImage = null;
            IsShowDecompress = false;
            IsShowCompress = false;

            if (FileViewModel != null)
            {
                FileViewModel.IsModify = true;
            }
        }

        public void FileGrid_OnDrop(object sender, DragEventArgs e)
        {
            // An empty drop ends early inside AddPaths.
            AddPaths(FileDropUtil.GetDropFiles(sender, e).ToArray());
        }

        /// <summary>
        /// 用户双击新增文件和文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Files_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var curFileName = "";
            // Only while no entry in the owner has any path does the dialog start in the folder of
            // the last image. Otherwise it opens with an empty starting folder.
            if (FileViewModel != null && !FileViewModel.Items.Any(p => p.Paths.Any()))
            {
                var lastImage = FileViewModel?.GetLastImage();
                curFileName = string.IsNullOrEmpty(lastImage) ? "" : Path.GetDirectoryName(lastImage);
            }

            var selFiles = FileDropUtil.SelectFilesDialog(DataType, curFileName);
            if (selFiles.Any())
            {
                AddPaths(selFiles.ToArray());
            }
        }

        /// <summary>
        /// The steps run in a fixed order: merge the paths, recompute the compress options from the
        /// updated Paths, mark the owner modified, then set the icon. The last three run even when
        /// AddPathList rejected every path.
        /// </summary>
        public void AddPaths(params string[] paths)
        {
            if (paths.Any() == false)
            {
                return;
            }

            AddPathList(paths.ToArray());
            AnalyseCompress();

            if (FileViewModel != null)
            {
                FileViewModel.IsModify = true;
            }

            if (Paths.Any())
            {
                // The icon follows the last path in the list, which is the newest one added, or
                // the previous last one if nothing was added.
                FileExtImage = GetFileExtImage(Paths.Last().Path, DataType);
            }
        }

        /// <summary>
        /// 增量添加文件
        /// </summary>
        /// <param name="newPathList"></param>
        private void AddPathList(params string[] newPathList)
        {
            if (newPathList.Any() == false)
            {
                return;
            }
            if (FileViewModel == null)
            {
                return;
            }
            // The resource name is set from the MD5 of the first incoming path before any
            // filtering, so it changes even when the whole batch is later rejected.
            FileViewModel.SetResName(StringUtil.GetMd5(newPathList.First()));

            List<PathInfo> renameFiles = new List<PathInfo>();
            var rendererFiles = new List<PathInfo>();
            var suffixes = FileDropUtil.GetFileSuffixesInfo(DataType);
            var allowExt = FileDropUtil.GetFilterFileList();
            // The accepted extensions are the filter list plus this type's own suffixes.
            // AnalyseCompress treats the filter-list extensions as decompressible.
            allowExt.AddRange(suffixes);

            foreach (var path in newPathList)
            {
                if (File.Exists(path))
                {
                    // The extension is lower-cased before it is looked up in both lists.
                    var ext = Path.GetExtension(path)?.ToLowerInvariant();
                    if (!allowExt.Contains(ext))
                    {
                        continue;
                    }
                    if (!suffixes.Contains(ext))
                    {
                        // A file with an accepted extension that is not one of the type's suffixes
                        // is listed for display, but it is left out of rendererFiles, so it skips
                        // the renderer checks.
                        renameFiles.Add(new PathInfo(path, ""));
                        continue;
                    }

                    var maxRenderer = "";
                    // Only Model files are inspected for a renderer name. For other types the name
                    // stays empty, and the later checks ignore empty names.
                    if (DataType == DataType.Model)
                    {
                        maxRenderer = new DependNetLib.MaxAnalyze().GetMaxFileInfo(path);
                    }
                    var pathInfo = new PathInfo(path, maxRenderer);
                    renameFiles.Add(pathInfo);
                    rendererFiles.Add(pathInfo);
                }
                else if (Directory.Exists(path))
                {
                    // A folder is searched recursively for each suffix. Every match feeds the
                    // renderer checks, but the folder itself is listed only once.
                    var dirFiles = new List<PathInfo>();
                    foreach (var suffix in suffixes)
                    {
                        var files = Directory.GetFiles(path, ResourceStrings.ResourceLookup.GetResource(24880) + suffix, SearchOption.AllDirectories);
                        for (var i = 0; i < files.Length; i++)
                        {
                            var maxRenderer = "";
                            if (DataType == DataType.Model)
                            {
                                maxRenderer = new DependNetLib.MaxAnalyze().GetMaxFileInfo(files[i]);
                            }
                            var pathInfo = new PathInfo(path, maxRenderer);
                            dirFiles.Add(pathInfo);
                            rendererFiles.Add(pathInfo);
                        }
                    }

                    if (dirFiles.Any())
                    {
                        // The first match's entry carries the folder path. If nothing matched, a
                        // bare folder entry with no renderer is listed instead.
                        renameFiles.Add(dirFiles.First());
                    }
                    else
                    {
                        renameFiles.Add(new PathInfo(path, ""));
                    }
                }
            }

            // When nothing usable was found, a message lists the allowed suffixes and nothing
            // changes.
            if (!renameFiles.Any())
            {
                FileViewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(24886) + string.Join(",", suffixes) + ResourceStrings.ResourceLookup.GetResource(18366));
                return;
            }

            // The current selection is saved so it can be restored if no renderer in the list
            // matches.
            var selRenderer = SelRenderer;
            // The count before adding lets the end of the method tell whether anything was
            // appended.
            var lastGroupMaxIndex = Paths.Count;
            // No renderer to select when no renderer list came back (no server).
            var del = SelRenderer?.Value;

            if (Paths.Any())
            {
                // When this entry already has paths, every new file that reports a renderer must
                // match the selected renderer's Value. For example, with "A" selected, one file
                // reporting "B" rejects the whole batch. With no selection, any non-empty name
                // rejects it.
                if (rendererFiles.Count(p => !string.IsNullOrEmpty(p.MaxRenderer) && p.MaxRenderer != del) > 0)
                {
                    FileViewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(24922) + del + ResourceStrings.ResourceLookup.GetResource(24936));
                    return;
                }
            }
            else
            {
                //判断重复路径
                var hashList = new HashSet<string>(rendererFiles.Where(p => !string.IsNullOrEmpty(p.MaxRenderer)).Select(p => p.MaxRenderer));
                // For the first batch, two or more distinct renderer names reject it. Exactly one
                // name becomes the renderer to select.
                if (hashList.Count > 1)
                {
                    FileViewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(24954));
                    return;
                }
                if (hashList.Any())
                {
                    del = hashList.First();
                }
            }

            // Gathers the paths held by sibling entries, so that one path cannot belong to two
            // entries.
            var otherPaths = new List<string>();
            foreach (var item in FileViewModel.Items)
            {
                if (item != this)
                {
                    otherPaths.AddRange(item.Paths.Select(p => p.Path));
                }
            }

            // Paths already in this entry are skipped silently. Paths held by another entry
            // produce one message each and are skipped.
            var oldFileList = new List<string>(Paths.Select(p => p.Path));
            //这里只拷贝不同文件名的文件
            foreach (var item in renameFiles)
            {
                if (oldFileList.Contains(item.Path))
                {
                    continue;
                }
                //需要判断不能重复添加文件夹
                if (otherPaths.Contains(item.Path))
                {
                    FileViewModel.ShowMessage(ResourceStrings.ResourceLookup.GetResource(24992) + Path.GetFileNameWithoutExtension(item.Path) + ResourceStrings.ResourceLookup.GetResource(25002));
                    continue;
                }
                Paths.Add(item);
                // Name tracks the last path that was actually added.
                Name = Path.GetFileNameWithoutExtension(item.Path);
            }

            // If nothing was appended, the renderer selection is left unchanged.
            if (lastGroupMaxIndex >= Paths.Count)
            {
                return;
            }

            // Selects the renderer whose Value equals the chosen name. If there is none, for
            // example because the name is null or unknown, the earlier selection is restored.
            var renderer = Renderers.FirstOrDefault(p => p.Value == del);
            SelRenderer = renderer ?? selRenderer;
        }

        /// <summary>
        /// 分析是否支持压缩和解压
        /// </summary>
        public void AnalyseCompress()
        {
            var allowExt = FileDropUtil.GetFilterFileList();
            // Each existing file adds whether its extension is in the filter list, and each folder
            // adds false. Paths that no longer exist add nothing.
            var isInt = new List<bool>();
            foreach (var item in Paths)
            {
                var path = item.Path;
                if (File.Exists(path))
                {
                    isInt.Add(allowExt.Contains(Path.GetExtension(path).ToLower()));
                }
                else if (Directory.Exists(path))
                {
                    isInt.Add(false);
                }
            }

            // With no existing paths, both options are hidden.
            if (isInt.Any() == false)
            {
                IsShowDecompress = false;
                IsShowCompress = false;
                return;
            }

            // Decompress is shown only when every entry is such a file, and otherwise compress is
            // shown, so exactly one option is visible. For example, one filtered file plus one
            // folder gives [true, false], so compress is shown.
            var isShowDecompress = isInt.All(p => p);
            IsShowDecompress = isShowDecompress;
            IsShowCompress = !isShowDecompress;
        }

        /// <summary>
        /// Writes a single element that holds only the option named by the flag, with its current
        /// value, into the local plugin config.
        /// </summary>
        private void SaveCompressConfig(bool isDecompress)
        {
            XElement dataType;
            if (isDecompress)
            {
                // Only the option that changed is written.
                dataType = new XElement(ResourceStrings.ResourceLookup.GetResource(24610), IsDecompress);
            }
            else
            {
                dataType = new XElement(ResourceStrings.ResourceLookup.GetResource(24548), IsCompress);
            }

            GlobalCache.LocalPluginConfig.SetElement(dataType);
        }

        public static BitmapSource GetFileExtImage(string path, DataType dataType)
        {
            // A folder or a missing path gets the folder image. Files are matched below, and any
            // data type not listed also keeps the folder image.
            var isFile = File.Exists(path);
            var imageDir = GlobalCache.LocalManagementImageDir;
            var folderImage = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25022));
            if (!isFile)
            {
                return ImageUtil.PathToBitmapSource(folderImage, null);
            }

            var imagePath = folderImage;
            // The compressed-file check comes before the data type, so a compressed file gets that
            // image whatever its type.
            if (FileDropUtil.GetCompressFiles(false, new[] { path }).Any())
            {
                imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25052));
            }
            else if (dataType == DataType.Model)
            {
                imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25078));
            }
            else if (dataType == DataType.Material)
            {
                imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25104));
            }
            else if (dataType == DataType.Light)
            {
                imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25130));
            }
            else if (dataType == DataType.Texture)
            {
                imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25156));
            }
            else if (dataType == DataType.Hdri)
            {
                // Hdri picks one of three images by extension and falls back to the Model image
                // for any other extension.
                var ext = Path.GetExtension(path).ToLower();
                if (ext == ResourceStrings.ResourceLookup.GetResource(24276))
                {
                    imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25156));
                }
                else if (ext == ResourceStrings.ResourceLookup.GetResource(24246))
                {
                    imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25180));
                }
                else if (ext == ResourceStrings.ResourceLookup.GetResource(24258))
                {
                    imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25198));
                }
                else
                {
                    imagePath = Path.Combine(imageDir, ResourceStrings.ResourceLookup.GetResource(25078));
                }
            }

            return ImageUtil.PathToBitmapSource(imagePath, null);
        }
    }
}
