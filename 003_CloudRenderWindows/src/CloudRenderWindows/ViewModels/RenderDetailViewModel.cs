/*
 * Lists the output files of one render task and lets the user filter, open, copy and delete them.
 * When the view loads, InitFile finds the task's save folder through RenderSettingInfo.Renders and
 * turns each file in it into a RenderFileInfo. Each entry gets a task ID, image type and camera
 * name taken from the file name. InitFile also stores a JSON snapshot of the full list. Setting
 * StrTaskIds, StrType or StrCamers reruns RefFileLst, which rebuilds the shown list from that
 * snapshot, so the filters combine against every file rather than against the previous result. The
 * context-menu commands act on CurrentFile and hide the menu through IsShowMenu.
 */
using Caliburn.Micro;
using CloudRenderWindows.Model;
using PelneZa;
using PelneZa.Models.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace CloudRenderWindows.ViewModels
{
    public class RenderDetailViewModel : PelneZa.ScreenEx
    {
        public RenderDetailViewModel(long taskId)
        {
            // Selects which entry of RenderSettingInfo.Renders InitFile reads its folder from.
            _TaskId=taskId;
        }
        private long _TaskId;

        public const string INIT_KEY = "InitKey";
        public const string INPUT_PREV = "InputPrev";
        public const string BLNSHOWOKBT = "BlnShowOkBt";
        public const string BLNSHOWPROBT = "BlnShowProBt";
        public const string BLNSHOWCANCELBT = "BlnShowCancelBt";
        public const string BLNTAB = "BlnTab";

        /// <summary>
        /// JSON copy of every file found by InitFile. RefFileLst deserializes a fresh list from it
        /// on each filter change, so narrowing one filter and then widening it brings entries back.
        /// </summary>
        public string strRenderFileinfo = "";

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The file list is built only once the view exists, not in the constructor.
            InitFile();
        }

        public void InitFile()
        {
            // If no render carries this task ID, or its folder is missing, the method returns
            // early and every list stays empty.
            var render = RenderSettingInfo.Renders.FirstOrDefault(t => t.TaskId == _TaskId);
            if (render == null)
                return;
            if (!Directory.Exists(render.TaskSavePath))
                return;
            // Only files directly in the folder are read; subfolders are not searched.
            var files = Directory.GetFiles(render.TaskSavePath);
            for (int i = 0; i < files.Length; i++)
            {
                var filePath = files[i];
                var firstRegex = new Regex("TASK_ID_PATTERN_1", RegexOptions.IgnoreCase);
                var secondRegex = new Regex("TASK_ID_PATTERN_2", RegexOptions.IgnoreCase);
                var taskId = "";
                // The first pattern takes precedence; the second is tried only when the first
                // finds nothing. In either case only the first match is kept.
                if (firstRegex.IsMatch(filePath))
                {
                    foreach (Match match in firstRegex.Matches(filePath))
                    {
                        if (match != null && match.Groups != null)
                        {
                            taskId = match.Value;
                            break;
                        }
                    }
                }
                else if (secondRegex.IsMatch(filePath))
                {
                    foreach (Match match in secondRegex.Matches(filePath))
                    {
                        if (match != null && match.Groups != null)
                        {
                            taskId = match.Value;
                            break;
                        }
                    }
                }

                // A file matching neither pattern is still listed, but with no TaskID, ImgType or
                // CamName. That keeps it out of TaskIds and CamerLst.
                var renderFile = new RenderFileInfo();
                if (!string.IsNullOrEmpty(taskId))
                {
                    // Trimming strips underscores from both ends of the match, so a match such as
                    // "_abc_" is stored as "abc".
                    renderFile.TaskID = taskId.Trim('_');
                    renderFile.FilePath = filePath;
                    renderFile.Name = Path.GetFileName(filePath);
                    // The checks run in order, so a name containing both the alpha key and a color
                    // key is typed Alpha. NormalMap is the fallback for any named file that
                    // matches none of the keys.
                    if (renderFile.Name.Contains("ALPHA_KEY"))
                        renderFile.ImgType = "Alpha";
                    else if (renderFile.Name.Contains("DEPTH_KEY_1") || renderFile.Name.Contains("DEPTH_KEY_2")
                        || renderFile.Name.Contains("DEPTH_KEY_3") || renderFile.Name.Contains("DEPTH_KEY_4"))
                        renderFile.ImgType = "ZDepth";
                    else if (renderFile.Name.Contains("Color") || renderFile.Name.Contains("COLOR_KEY_1")
                        || renderFile.Name.Contains("COLOR_KEY_2") || renderFile.Name.Contains("COLOR_KEY_3")
                        || renderFile.Name.Contains("COLOR_KEY_4") || renderFile.Name.Contains("COLOR_KEY_5"))
                        renderFile.ImgType = "Color";
                    else
                        renderFile.ImgType = "NormalMap";
                    var parts = renderFile.Name.Split(new[] { "_" }, StringSplitOptions.None);
                    // The camera name is the text before the first underscore, so "CamA_frame.png"
                    // gives "CamA". A name with no underscore gives the whole name.
                    renderFile.CamName = parts.Length != 0 ? parts[0] : "";
                }
                else
                {
                    renderFile.FilePath = filePath;
                    renderFile.Name = Path.GetFileName(filePath);
                }
                var info = new FileInfo(filePath);
                // The size is in kilobytes as a decimal string: 2048 bytes gives "2" and 1536
                // bytes gives "1.5".
                renderFile.FileSize = (info.Length / 1024d).ToString();
                RenderFileInfoLst.Add(renderFile);
            }
            // The snapshot is taken before any filter is applied, so it holds every file found.
            strRenderFileinfo = JsonConvert.SerializeObject(RenderFileInfoLst);
            // GroupBy keeps each distinct task ID once, in the order it first appears; entries
            // without an ID are skipped.
            var taskIds = RenderFileInfoLst.Where(t => !string.IsNullOrEmpty(t.TaskID)).GroupBy(t => t.TaskID).Select(g => g.Key);
            TaskIds = new ObservableCollection<string>(taskIds.ToList());
            var camers = RenderFileInfoLst.Where(t => !string.IsNullOrEmpty(t.CamName)).GroupBy(t => t.CamName).Select(g => g.Key);
            CamerLst = new ObservableCollection<string>(camers);
        }

        private ObservableCollection<string> _TaskIds = new ObservableCollection<string>();
        private string _StrTaskIds="";
        public ObservableCollection<string> TaskIds
        {
            get
            {
                return _TaskIds;

            }
            set
            {
                Set(ref _TaskIds, value);
            }
        }
        public string StrTaskIds {
            get { return _StrTaskIds; }
            set
            {
                Set(ref _StrTaskIds, value);
                // The list is re-filtered on every assignment, even when Set leaves the value
                // unchanged.
                RefFileLst();

            }
        }

        /// <summary>
        /// Each non-empty filter string narrows the list in turn, and an empty one is skipped. A
        /// file is kept when its field occurs anywhere inside the filter string, so "CamA,CamB"
        /// keeps files from either camera.
        /// </summary>
        public void RefFileLst()
        {
            var tmpLst = JsonHelper.JsonDeserialize<List<RenderFileInfo>>(strRenderFileinfo);
            if (tmpLst == null)
                return;

            if (!string.IsNullOrEmpty(StrTaskIds))
            {
                tmpLst = tmpLst.Where(t => t.TaskID != null && StrTaskIds.Contains(t.TaskID)).ToList();
            }
            if (!string.IsNullOrEmpty(StrType))
            {
                // The type and camera filters also require a TaskID. Files that matched no pattern
                // therefore drop out whenever either filter is set.
                tmpLst = tmpLst.Where(t => t.TaskID != null && StrType.Contains(t.ImgType)).ToList();
               
            }

            if (!string.IsNullOrEmpty(StrCamers))
            {
                tmpLst = tmpLst.Where(t => t.TaskID != null && StrCamers.Contains(t.CamName)).ToList();
            }
            // Replaces the whole collection rather than editing it, so bindings see a single
            // property change.
            RenderFileInfoLst = new ObservableCollection<RenderFileInfo>(tmpLst);
        }

        private string _StrCamers = "";
        public string StrCamers
        {
            get { return _StrCamers; }
            set
            {
                Set(ref _StrCamers, value);
                RefFileLst();
            }
        }



        private string _StrType = "";

        public string StrType
        {
            get { return _StrType; }
            set
            {
                Set(ref _StrType, value);
                RefFileLst();

            }
        }
        private ObservableCollection<string> _CamerLst= new ObservableCollection<string>();
        public ObservableCollection<string> CamerLst
        {
            get
            {
                return _CamerLst;

            }
            set
            {
                Set(ref _CamerLst, value);
            }
        }

        /// <summary>
        /// The fixed type choices are exactly the four values InitFile can assign to ImgType.
        /// </summary>
        private ObservableCollection<string> _TypeLst = new ObservableCollection<string>() { "Color", "Alpha", "ZDepth", "NormalMap" };

        public ObservableCollection<string> TypeLst
        {
            get
            {
                return _TypeLst;

            }
            set
            {
                Set(ref _TypeLst, value);
            }
        }

        
        private ObservableCollection<RenderFileInfo> _RenderFileInfoLst= new ObservableCollection<RenderFileInfo>();
        public ObservableCollection<RenderFileInfo> RenderFileInfoLst
        {
            get
            {
                return _RenderFileInfoLst;

            }
            set
            {
                Set(ref _RenderFileInfoLst, value);
            }
        }

        private double _PanelWidth;
        public double PanelWidth
        {
            get
            {
                return _PanelWidth;
            }
            set
            {
                Set(ref _PanelWidth, value);
            }
        }

        private double _PanelHeight;
        public double PanelHeight
        {
            get
            {
                return _PanelHeight;
            }
            set
            {
                Set(ref _PanelHeight, value);
            }
        }

        private double _ImgHeight;
        public double ImgHeight
        {
            get
            {
                return _ImgHeight;
            }
            set
            {
                Set(ref _ImgHeight, value);
            }
        }

        private double _ImgWidth;
        public double ImgWidth
        {
            get
            {
                return _ImgWidth;
            }
            set
            {
                Set(ref _ImgWidth, value);
            }
        }

        private RelayCommand _MouseRightButtonUp;
        private RelayCommand _OpenCmd;
        private RelayCommand _CopyCmd;
        private RelayCommand _DeleteCmd;
        private RelayCommand _CloseCmd;

        public RelayCommand MouseRightButtonUp
        {
            get
            {
                // Created on first access and reused after that.
                return _MouseRightButtonUp ??
                    (_MouseRightButtonUp = new RelayCommand(MouseRightButtonUpAction, null));
            }
        }

        private void MouseRightButtonUpAction(object obj)
        {
            // Opens the context menu. Each menu action closes it again after running, or when the
            // file is gone. After an exception the menu stays open.
            IsShowMenu = true;
        }

        public RelayCommand OpenCmd
        {
            get
            {
                return _OpenCmd ??
                    (_OpenCmd = new RelayCommand(OpenCurrentFile, null));
            }
        }

        /// <summary>
        /// Opens the folder holding the first listed file, not a selected one.
        /// </summary>
        public void OpenFile()
        {
            try
            {
                if (RenderFileInfoLst.FirstOrDefault() == null)
                    return;
                var filepath = RenderFileInfoLst.FirstOrDefault()?.FilePath;
                if (!File.Exists(filepath))
                {
                    IsShowMenu = false;
                    return;
                }
                Process.Start(Path.GetDirectoryName(filepath));
                IsShowMenu = false;
            }
            catch (Exception exception)
            {
                GlobalInfo.Log.Error("提示" + "异常:" + exception);
            }
        }

        private void OpenCurrentFile(object obj)
        {
            try
            {
                if (CurrentFile == null)
                    return;
                if (!File.Exists(CurrentFile.FilePath))
                {
                    IsShowMenu = false;
                    return;
                }
                // Passes the file's own path to Process.Start, unlike OpenFile, which passes the
                // folder.
                Process.Start(CurrentFile.FilePath);
                IsShowMenu = false;
            }
            catch (Exception exception)
            {
                GlobalInfo.Log.Error("提示" + "异常:" + exception);
            }
        }

        public RelayCommand CopyCmd
        {
            get
            {
                return _CopyCmd ??
                    (_CopyCmd = new RelayCommand(CopyFile, null));
            }
        }
        private void CopyFile(object obj)
        {
            try
            {
                if (CurrentFile == null)
                    return;
                if (!File.Exists(CurrentFile.FilePath))
                {
                    IsShowMenu = false;
                    return;
                }
                // SetFileDropList takes a StringCollection, so the single path is wrapped in one.
                StringCollection strCollection = new StringCollection();
                strCollection.Add(CurrentFile.FilePath);
                System.Windows.Clipboard.SetFileDropList(strCollection);
                GlobalInfo.Log.Warn("复制提示" + "复制到剪贴板成功");
                IsShowMenu = false;
            }
            catch (Exception exception)
            {
                GlobalInfo.Log.Error("提示" + "异常:" + exception);
            }
        }

        public RelayCommand DeleteCmd
        {
            get
            {
                return _DeleteCmd ??
                    (_DeleteCmd = new RelayCommand(DeleteFile, null));
            }
        }

        private void DeleteFile(object obj)
        {
            try
            {
                if (CurrentFile == null)
                    return;
                if (!File.Exists(CurrentFile.FilePath))
                {
                    IsShowMenu = false;
                    return;
                }
                // Removes the file from disk first and then from the shown list. If File.Delete
                // throws, the entry stays listed.
                File.Delete(CurrentFile.FilePath);
                RenderFileInfoLst.Remove(CurrentFile);
                GlobalInfo.Log.Warn("提示:" + "删除成功");
                IsShowMenu = false;
            }
            catch (Exception exception)
            {
                GlobalInfo.Log.Error("提示" + "异常:" + exception);
            }
        }

        private RenderFileInfo _CurrentFile;
        /// <summary>
        /// The file the copy, open and delete commands act on; those commands do nothing while it
        /// is null.
        /// </summary>
        public RenderFileInfo CurrentFile
        {
            get
            {
                return _CurrentFile;
            }
            set
            {
                Set(ref _CurrentFile, value);
            }
        }

        private bool _IsShowMenu;

        public bool IsShowMenu
        {
            get
            {
                return _IsShowMenu;

            }
            set
            {
                Set(ref _IsShowMenu, value);
            }
        }


        /// <summary>
        /// Does nothing here; derived classes can override it.
        /// </summary>
        public virtual void SetImageSize()
        {

        }

        public RelayCommand CloseCmd
        {
            get
            {
                return _CloseCmd ??
                       (_CloseCmd = new RelayCommand(CloseView, null));
            }
        }

        private async void CloseView(object obj)
        {
            // Passes null as the dialog result when closing.
            await TryCloseAsync(null);
        }
    }
}
