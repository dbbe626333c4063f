/*
 * Carries out the actions of a resource detail page: opening or running the resource, the file
 * list's right-click menu, tag, remark, alias and star edits, the correction and explanation
 * dialogs, copying the id and the download command. The bound properties go through Caliburn's
 * Set, which stores the value and raises change notification. OpenResPath and ExecuteFile take one
 * route: they build a CommonResInfo from ResType and OnlineResDetailInfo.ResPath. Maps open
 * Explorer on a local folder. Other types are first handed to NamedPipeOperate.SendInfo, and a
 * process is started directly only when that returns false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using FirstPage.Model;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Caliburn.Micro.Screen
    {
        private ObservableCollection<CommonModel> maxVersionsModel;
        private bool isShowFileListRightMenu;
        private FileDetailInfo selFileItem;
        private string resNameAlias;
        private ObservableCollection<FileDetailInfo> fileItems;
        private string styleInfo;
        private int stars;
        private ObservableCollection<string> tagLst;
        private string remark;
        private string classInfo;
        private DownloadInfo infoDto;
        private RelayCommand downloadCmd;

        /// <summary>
        /// Open action; it differs from ExecuteFile in its OperateType, in running on the caller's
        /// thread and in closing the right-click menu at the end.
        /// </summary>
        public void OpenResPath()
        {
            // A map needs a selected file, because its name becomes NetUrl; other types go on
            // without one, so later reads use SelFileItem?.Name.
            if (ResType==DataType.Map&&SelFileItem==null)
            {
                return;
            }

            var info = new CommonResInfo();
            info.OperateType = (int)OperateType.Open;
            info.TypeId = (int)ResType;
            info.ResPath=OnlineResDetailInfo.ResPath;
            if (ResType==DataType.Map)
            {
                GlobalInfo.Tip.ShowCenterTip("启动期间请不要删除文件夹下原来的内容");
                info.NetUrl = SelFileItem.Name;
                // The folder is LocalValueDir\TypeId\ResPath; with TypeId 3 and ResPath "abc"
                // Explorer opens LocalValueDir\3\abc.
                var localAppDataPath = KuCommonLibrary.AppDirectory.LocalValueDir;
                System.Diagnostics.Process.Start("explorer.exe", $@"{localAppDataPath}\{info.TypeId}\{info.ResPath}");
            }
            else
            {
                // When SendInfo returns true, nothing more is started here.
                if (!NamedPipeOperate.SendInfo(info))
                {
                    string namedPath;
                    // Skin and ZipMap start their local folder path with GetParam's arguments;
                    // every other non-map type starts BMCLAuncher.exe with them.
                    if (ResType == DataType.Skin || ResType == DataType.ZipMap)
                    {
                        info.NetUrl = SelFileItem?.Name;
                        var localAppDataPath = KuCommonLibrary.AppDirectory.LocalValueDir;
                    namedPath=$@"{localAppDataPath}\{info.TypeId}\{info.ResPath}";
                    }
                    else
                    {
                        namedPath = "BMCLAuncher.exe";
                    }
                    try
                    {
                    var result= Process.Start(namedPath, info.GetParam());
                Debug.WriteLine($"Open{ResType}_NamedPath:" + namedPath);
                Debug.WriteLine($"Open{ResType}_NamedArg:" + info.GetParam());
                // The notification appears only when Process.Start did not throw.
                new IconNotification("打开", ResType.ToString()).Show();
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        // No launcher (or no file at the path) to start: the reason is shown.
                        GlobalInfo.Tip.ShowCenterTip(e.Message);
                    }
                }
            }
            
            // Closes the menu that ShowFileListRightMenu opened, so it does not stay over the list
            // after the action.
            if (IsShowFileListRightMenu)
            {
                IsShowFileListRightMenu = false;
            }
        }

        /// <summary>
        /// The menu is shown only while a file is selected, so its actions have a SelFileItem to
        /// use.
        /// </summary>
        public void ShowFileListRightMenu()
        {
            if (SelFileItem==null)
            {
                return;
            }
            IsShowFileListRightMenu = true;
        }

        public ObservableCollection<CommonModel> MaxVersionsModel
        {
            get => maxVersionsModel;
            set => Set(ref maxVersionsModel, value);
        }

        public bool IsShowFileListRightMenu
        {
            get => isShowFileListRightMenu;
            set => Set(ref isShowFileListRightMenu, value);
        }

        /// <summary>
        /// A single click returns here; a ClickCount of 2 or more runs the file.
        /// </summary>
        public void MouseLeftButtonDownFile(MouseButtonEventArgs e)
        {
            if (e.ClickCount <= 1)
            {
                return;
            }
            ExecuteFile();
        }

        /// <summary>
        /// Same steps as OpenResPath with OperateType.Execute. The whole body runs on a
        /// Task.Factory task, so pipe sends and process starts do not hold up the double-click
        /// handler. This path leaves the right-click menu state alone.
        /// </summary>
        public async void ExecuteFile()
        {
            await Task.Factory.StartNew(() =>
            {
                if (ResType == DataType.Map && SelFileItem == null)
                {
                    return;
                }

                var info = new CommonResInfo();
                info.OperateType = (int) OperateType.Execute;
                info.TypeId = (int) ResType;
                info.ResPath = OnlineResDetailInfo.ResPath;
                if (ResType==DataType.Map)
                {
                    GlobalInfo.Tip.ShowCenterTip("启动期间请不要删除文件夹下原来的内容");
                    info.NetUrl = SelFileItem.Name;
                    var localAppDataPath = KuCommonLibrary.AppDirectory.LocalValueDir;
                    System.Diagnostics.Process.Start("explorer.exe",$@"{localAppDataPath}\{info.TypeId}\{info.ResPath}");
                }
                else
                {
                    if (!NamedPipeOperate.SendInfo(info))
                    {
                        string namedPath;
                        if (ResType == DataType.Skin || ResType == DataType.ZipMap)
                        {
                            info.NetUrl = SelFileItem?.Name;
                            var localAppDataPath = KuCommonLibrary.AppDirectory.LocalValueDir;
                            namedPath=$@"{localAppDataPath}\{info.TypeId}\{info.ResPath}";
                        }
                        else
                        {
                            namedPath = "BMCLAuncher.exe";
                        }
                        try
                        {
                        Process.Start(namedPath, info.GetParam());

                Debug.WriteLine($"Open{ResType}_NamedPath:" + namedPath);
                Debug.WriteLine($"Open{ResType}_NamedArg:" + info.GetParam());
                new IconNotification("执行", ResType.ToString()).Show();
                        }
                        catch (System.ComponentModel.Win32Exception e)
                        {
                            // No launcher (or no file at the path) to start: the reason is shown.
                            GlobalInfo.Tip.ShowCenterTip(e.Message);
                        }
                    }
                }
            });
        }

        public FileDetailInfo SelFileItem
        {
            get => selFileItem;
            set => Set(ref selFileItem, value);
        }

        public async void OpenTagView()
        {
            // The dialog and the bound tag list belong to the UI thread.
            Execute.OnUIThread(() =>
            {
                // The dialog's removals edit this list of the detail's tags.
                TagLst = new ObservableCollection<string>(OnlineResDetailInfo.Tags ?? new List<string>());
                // The dialog gets the detail's own Tags list, not the TagLst copy, along with this
                // page as DetailPageView.
                TagControlViewModel tagControlViewModel = new TagControlViewModel(OnlineResDetailInfo.LLID, OnlineResDetailInfo.Tags,OnlineResDetailInfo.Owner)
                {
                    DetailPageView = this
                };
                // The home window's filters are rebuilt from the same tags only when a home window
                // exists.
                if (IoC.Get<PelneZa.IOptionsService>().HomeWindow != null)
                {
                    IoC.Get<PelneZa.IOptionsService>().HomeWindow.HomeViewModel.Filters =
                        LLIDHelper.GetFilters(OnlineResDetailInfo.Tags);
                }

                Caliburn.Micro.IWindowManager windowManager = new Caliburn.Micro.WindowManager();
                // The dialog task is not awaited, so the UI-thread callback ends once the dialog
                // is started.
                windowManager.ShowDialogAsync(tagControlViewModel);
            });
            
        }

        /// <summary>
        /// Removes the tag from both the bound copy and the detail's Tags list so the two stay in
        /// step; a tag absent from a list leaves that list unchanged.
        /// </summary>
        public async void DeleteResTag(string str)
        {
            Execute.OnUIThread(() =>
            {
                TagLst.Remove(str);
                OnlineResDetailInfo.Tags.Remove(str);
            });
        }

        /// <summary>
        /// The new remark is assigned on a task, so this method returns before Remark changes.
        /// </summary>
        public async void EditResRemark(string remark)
        {
            await Task.Factory.StartNew(() =>
            {
                this.Remark = remark;
            });
        }

        /// <summary>
        /// Like EditResRemark, the alias is assigned on a task after this method returns.
        /// </summary>
        public async void EditResName(string str)
        {
           await Task.Factory.StartNew(() =>
           {
               ResNameAlias = str;
           });
        }

        public string ResNameAlias
        {
            get => resNameAlias;
            set => Set(ref resNameAlias, value);
        }

        public ObservableCollection<FileDetailInfo> FileItems
        {
            get => fileItems;
            set => Set(ref fileItems, value);
        }

        public string StyleInfo
        {
            get => styleInfo;
            set => Set(ref styleInfo, value);
        }

        public int Stars
        {
            get => stars;
            set
            {
                // StarsMark runs on every assignment, even when Set finds the value unchanged;
                // setting 4 while Stars is already 4 still logs a rating of 4.
                Set(ref stars, value);
                StarsMark();
            }
        }

        /// <summary>
        /// Sends LLID and the Stars value read when the task runs, so a later rating set before
        /// then is the one sent.
        /// </summary>
        public async void StarsMark()
        {
            await Task.Factory.StartNew(() =>
            {
                OperateLogApi.OperateStars(OnlineResDetailInfo.LLID, Stars);
            });
        }

        public ObservableCollection<string> TagLst
        {
            get => tagLst;
            set => Set(ref tagLst, value);
        }

        public string Remark
        {
            get => remark;
            set => Set(ref remark, value);
        }

        public string ClassInfo
        {
            get => classInfo;
            set => Set(ref classInfo, value);
        }

        /// <summary>
        /// The dictionary sets properties on the dialog window: a fixed 560 by 650 size with no
        /// resizing, plus its title. The correction view model gets this page's LLID.
        /// </summary>
        public void CorrectWin()
        {
            var dic = new Dictionary<string, object>
            {
                {"Width",560},{"Height",650},{"ResizeMode",ResizeMode.NoResize},
                {"Title","纠错"}
            };
            Caliburn.Micro.IWindowManager windowManager = new Caliburn.Micro.WindowManager();
            windowManager.ShowDialogAsync(new CorrectMaxInfoViewModel(LLID),null,dic);
        }

        /// <summary>
        /// Opens the explanation dialog with the same fixed 560 by 650 window settings as
        /// CorrectWin.
        /// </summary>
        public void Explain()
        {
            var dic = new Dictionary<string, object>
            {
                {"Width",560},{"Height",650},{"ResizeMode",ResizeMode.NoResize},{"Title","说明"}
            };
            Caliburn.Micro.IWindowManager windowManager = new Caliburn.Micro.WindowManager();
            windowManager.ShowDialogAsync(new CopyrightViewModel(),null,dic);
        }

        public void Copy()
        {
            // Copies llidAlias, not LLID, then shows a confirmation tip.
            Clipboard.SetText(this.llidAlias);
            GlobalInfo.Tip.ShowCenterTip("拷贝成功");
        }

        public DownloadInfo InfoDto
        {
            get => infoDto;
            set => Set(ref infoDto, value);
        }

        /// <summary>
        /// Created on first read and then reused, so every binding shares one command.
        /// </summary>
        public RelayCommand DownloadCmd =>
            downloadCmd ?? (downloadCmd =
                new RelayCommand(ExecuteDownload, null));

        /// <summary>
        /// The command parameter is ignored; every invocation runs Download.
        /// </summary>
        private void ExecuteDownload(object obj)
        {
            Download();
        }
    }
}
