/*
 * Backs a settings screen that lists ten fixed right-click menu entries, plus any extra entries
 * taken from UninstallHelper, and installs or removes them. LoadData builds the list from a JSON
 * resource, ConfigData defaults and Strings texts. It merges each entry into the shared
 * settingItem and saves it, then clears IsPublicItem on entries that match
 * UninstallHelper.UninstallList. The install and display commands send a selection whose first
 * checked entry has Item1 9 to a folder picker, and any other selection to Installtion, which runs
 * the installers on the thread pool. The uninstall command passes the checked Item1 values to
 * UninstallHelper.
 */
using KuGouHelperCore;
using PelneZa.Common;
using PelneZa.Common.RightMenu;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightClickMenuSettingsViewModel : ScreenEx
    {
        /// <summary>
        /// 选择的软件列表
        /// </summary>
        private ObservableCollection<string> SoftwareCollections1 = new ObservableCollection<string>();

        /// <summary>
        /// The commands and Installtion read the backing field ApplicationsMenuCollections1, so a
        /// collection assigned through this setter is also the one they act on.
        /// </summary>
        public ObservableCollection<string> SoftwareCollections
        {
            get { return SoftwareCollections1; }
            set { SoftwareCollections1 = value; NotifyOfPropertyChange(); }
        }


        /// <summary>
        /// 选中的打开文件的软件
        /// </summary>
        private string SoftwareSelected1 { get; set; }
        public string SoftwareSelected
        {
            get { return SoftwareSelected1; }
            set { SoftwareSelected1 = value; NotifyOfPropertyChange(); }
        }
        /// <summary>
        /// 使用选中的文件夹
        /// </summary>
        private string UseSelectedPath1 { get; set; }
        public string UseSelectedPath
        {
            get { return UseSelectedPath1; }
            set { UseSelectedPath1 = value; NotifyOfPropertyChange(); }
        }


        /// <summary>
        /// 右键菜单集合
        /// </summary>
        private ObservableCollection<ApplicationsMenu> ApplicationsMenuCollections1 = new ObservableCollection<ApplicationsMenu>();
        public ObservableCollection<ApplicationsMenu> ApplicationsMenuCollections
        {
            get { return ApplicationsMenuCollections1; }
            set { ApplicationsMenuCollections1 = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// 卸载 按钮
        /// </summary>
        public RelayCommand UnInstallCommand { get; }

        /// <summary>
        /// 显示
        /// </summary>
        public RelayCommand DisplayCommand { get; }

        /// <summary>
        /// 安装
        /// </summary>
        public RelayCommand InstallCommand { get; }



        /// <summary>
        /// 构造
        /// </summary>
        public RightClickMenuSettingsViewModel()
        {
            this.DisplayCommand = new RelayCommand(p => 
            {
                // Only the count of this list is used, to tell one checked entry from several.
                var tuple =ApplicationsMenuCollections1.Where(x => x.IsItemChecked).Select(x => x.TForPathSaveToRegistry).ToList();
                // The first ten entries are added in Item1 order, so this is 9 only when no
                // earlier fixed entry is checked. For example, checking entries 2 and 9 gives 2
                // and goes to Installtion, while checking 9 alone opens the folder picker.
                var tuple2 = ApplicationsMenuCollections1.Where(x => x.IsItemChecked).Select(x => x.Item1).FirstOrDefault();
                if (tuple.Count == 1 && tuple2 == 9)
                {
                    SelectedMaxDirectory();
                }
                else if (tuple.Count > 1 && tuple2 == 9)
                {
                    SelectedMaxDirectory();
                    // SelectedMaxDirectory returns at its first await, so this MessageBox call is
                    // reached before the folder dialog opens.
                    MessageBox.Show("若要使用选中项的末级文件夹,只能勾选一项！");
                }
                else if (tuple.Count > 0)
                {
                    Installtion();
                }
            }, p => ApplicationsMenuCollections1.Any(x => x.IsItemChecked));
            // Runs exactly the same branches as DisplayCommand, and is enabled under the same
            // rule: at least one entry is checked.
            this.InstallCommand = new RelayCommand(p =>
            {
                var tuple = ApplicationsMenuCollections1.Where(x => x.IsItemChecked).Select(x => x.TForPathSaveToRegistry).ToList();
                var tuple2 = ApplicationsMenuCollections1.Where(x => x.IsItemChecked).Select(x => x.Item1).FirstOrDefault();
                if (tuple.Count == 1 && tuple2 == 9)
                {
                    SelectedMaxDirectory();
                }
                else if (tuple.Count > 1 && tuple2 == 9)
                {
                    SelectedMaxDirectory();
                    MessageBox.Show("若要使用选中项的末级文件夹,只能勾选一项！");
                }
                else if (tuple.Count > 0)
                {
                    Installtion();
                }
            }, p => ApplicationsMenuCollections1.Any(x => x.IsItemChecked));
            
            
            // Enabled while at least one entry has IsPublicItem false. For example, with 12
            // entries of which 10 are public, 10 != 12, so the command is enabled.
            this.UnInstallCommand = new RelayCommand(p =>
            {
                var tuple = ApplicationsMenuCollections1.Where(x => x.IsItemChecked).Select(x => x.Item1).ToList();
                UninstallHelper.UnInstall(tuple);
                // After the uninstall call, the checked entries are marked public again, which is
                // the state LoadData gives to entries not found in the uninstall list.
                ApplicationsMenuCollections1.Where(x => x.IsItemChecked).ToList().ForEach(x => x.IsPublicItem = true);

            }, p =>  ApplicationsMenuCollections1.Where(x=>x.IsPublicItem).ToList().Count != ApplicationsMenuCollections1.Count());
        }


        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            try
            {
                // The path is relative to the process working directory. A missing file or key
                // ends up in the catch below.
                var jo = JObject.Parse(ReadTxtHelper.FileReadWriteHelper.OpenTextFile(@".\Resources\MenuItemName.json"));
                var items = jo["SoftwareCollections"].ToString();
                SoftwareCollections = JsonConvert.DeserializeObject<ObservableCollection<string>>(items);
                // No argument is passed, so check is null.
                var check = GetUninstallMaxVersionList();

                // ReflectFolder is called before UninstallList is read. res is only used after the
                // ten fixed entries exist, so its names can match them.
                UninstallHelper.ReflectFolder(Constants.KuGouKey);
                var res = UninstallHelper.UninstallList;

                // menuName, TForPathSaveToRegistry and descri are parallel arrays indexed by the
                // loop counter i, so each must hold at least ten items.
                string[] menuName = new string[] { jo["RightClickMenuItems"]["CheckToEditor"].ToString(), jo["RightClickMenuItems"]["CheckEncryption"].ToString(), jo["RightClickMenuItems"]["CheckToSwitchFormat"].ToString(), jo["RightClickMenuItems"]["CheckToExtract"].ToString(), jo["RightClickMenuItems"]["CheckToMp3"].ToString(), jo["RightClickMenuItems"]["CheckToFormat"].ToString(), jo["RightClickMenuItems"]["CheckToCombinePic"].ToString(), jo["RightClickMenuItems"]["CheckToConvertFormat"].ToString(), jo["RightClickMenuItems"]["CheckToOpenedBySoftware"].ToString(), jo["RightClickMenuItems"]["CheckToUseSelected"].ToString() };
                string[] TForPathSaveToRegistry = new string[] { ConfigData.Default.FileCreateNote, ConfigData.Default.FileEncryptConvert, ConfigData.Default.FileFormatConvert, ConfigData.Default.FileUnPack, ConfigData.Default.FileToMp3, ConfigData.Default.UseTotalCommander, ConfigData.Default.FileJoinPic, ConfigData.Default.ConvertWebptoFormat, ConfigData.Default.OpenedBySoftware, ConfigData.Default.OpenedPath };
                // OpenedCmboIndex must be a valid index into SoftwareCollections. Otherwise the
                // exception stops loading before any entry is built.
                string[] descri = new string[] { Strings.RightClickMenuDesc_CreateNote, Strings.RightClickMenuDesc_Decryption, Strings.RightClickMenuDesc_CreateNote, Strings.RightClickMenuDesc_CreateNote, Strings.RightClickMenuDesc_FileToMp3, Strings.RightClickMenuDesc_FileToFormat, Strings.RightClickMenuDesc_FileToPic, Strings.RightClickMenuDesc_ConvertWebpToFormat, Strings.RightClickMenuDesc_OpenedByConvertTool, String.Format(Strings.RightClickMenuDesc_OpenedPath, SoftwareCollections[ConfigData.Default.OpenedCmboIndex]) };
                for (int i = 0; i < 10; i++)
                {
                    var apm = new ApplicationsMenu();
                    apm.Item1 = i;
                    apm.MenuItemName = menuName[i];
                    apm.IsItemChecked = false;
                    // Entries 0 to 8 get 11 and entry 9 is changed to 12 a few lines below.
                    apm.VersionListControlValue = 11;
                    apm.IsPublicItem = true;
                    // Appends a second line holding the menu name, e.g. "desc" becomes
                    // "desc\n右键菜单名称:Name".
                    descri[i] = $"{descri[i]}\n{"右键菜单名称:"}{menuName[i]}";
                    apm.Description = descri[i];
                    apm.TForPathSaveToRegistry = TForPathSaveToRegistry[i];
                    if (i == 9) { apm.VersionListControlValue = 12; }
                    // Only the first pass with no stored settings creates the container. Later
                    // passes take the else branch and add to it. The file is saved once per pass,
                    // so up to ten times per load.
                    if (settingItem == null)
                    {
                        RightMenuSettingItem rightMenu = new RightMenuSettingItem();
                        apm.IsItemChecked = false;
                        rightMenu.ApplicationsMenuCollections.Add(apm);
                        settingItem = rightMenu;
                        JSONFileReadWriteHelper.Save(settingItem);
                    }
                    else
                    {
                        // Stored entries are matched by Item1. A match keeps its own check state
                        // and name and only receives the new description, path and version value.
                        var item = settingItem.ApplicationsMenuCollections.Where(x => x.Item1 == apm.Item1).ToList();
                        if(item.Count>0)
                        {
                            item[0].Description=apm.Description;
                            item[0].TForPathSaveToRegistry = apm.TForPathSaveToRegistry;
                            item[0].VersionListControlValue = apm.VersionListControlValue;
                            JSONFileReadWriteHelper.Save(settingItem);
                        }
                        else
                        {
                            settingItem.ApplicationsMenuCollections.Add(apm);
                            JSONFileReadWriteHelper.Save(settingItem);
                        }
                    }
                    // The view always gets the freshly built entry, unchecked, rather than the
                    // stored one.
                    ApplicationsMenuCollections.Add(apm);

                    
                }

                if (res != null && !(res.Count < 1))
                {
                    foreach (var item in res)
                    {
                        // Compares each uninstall record's DisplayName with ValueName, which none
                        // of these assignments set.
                        var matches = ApplicationsMenuCollections.Where(x => x.ValueName == item.DisplayName).ToList();
                        if (matches.Count > 0)
                        {
                            if (matches[0].ValueName == "01_File_OpenedUseSoftware")
                            {
                                // Substring from LastIndexOf keeps the backslash, e.g. "A\B\C"
                                // gives "\C". A path without a backslash makes LastIndexOf return
                                // -1, and Substring then throws into the catch.
                                string strTempName = item.RegKeyPath.Substring(item.RegKeyPath.LastIndexOf(@"\"));
                                matches[0].Description = string.Format(Strings.RightClickMenuDesc__OpenedUseSelected, strTempName);
                            }
                            if (matches[0].ValueName == "11_File_OpenedPath")
                            {
                                var temppath = item.RegKeyPath.Substring(item.RegKeyPath.LastIndexOf(@"\"));
                                matches[0].Description = temppath;
                            }
                            // IsPublicItem false marks an entry as found in the uninstall list.
                            // This is what enables UnInstallCommand.
                            matches[0].IsPublicItem = false;
                        }
                        else
                        {
                            // An unmatched record becomes an extra entry with only a description
                            // and IsPublicItem false.
                            ApplicationsMenu apm = new ApplicationsMenu();
                            apm.Description = item.DisplayName;
                            apm.IsPublicItem = false;
                            ApplicationsMenuCollections.Add(apm);
                        }
                    }
                }
                 

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing JSON key, stops loading and leaves the
                // collections filled only up to that point.
                NLogHelper.Error("文件路径读取出错:" + ex.ToString());
            }
        }

        /// <summary>
        /// In read mode, returns the check state of the first stored entry of the content-menu
        /// type. In write mode, sets every such entry to value, saves, and returns false. When no
        /// such entry exists it returns false in both modes. A null settingItem throws here,
        /// because nothing catches it.
        /// </summary>
        public static bool GetOrSetForbidAddSystemRightMenu(bool isReadValue, bool value = false)
        {
            var items = settingItem.ApplicationsMenuCollections.Where(x => x.Type == (int)ApplicationsMenuType.KuGou_ContentMenu).ToList();
            if (items.Count > 0)
            {
                foreach (var item in items)
                {
                    if (isReadValue)
                    {
                        // Read mode returns before the save below, so reading never writes the
                        // file.
                        return item.IsItemChecked;
                    }
                    else
                    {
                        item.IsItemChecked = value;
                    }
                }
                JSONFileReadWriteHelper.Save(settingItem);
            }
            return false;
        }

        /// <summary>
        /// 选择最大文件夹
        /// </summary>
        public async void SelectedMaxDirectory()
        {

            // The delay lets the command handler return before the modal dialog opens on the UI
            // thread.
            await Task.Delay(200);
            System.Windows.Forms.FolderBrowserDialog fbDialog = new System.Windows.Forms.FolderBrowserDialog();
            fbDialog.ShowNewFolderButton = false;
            // A cancelled dialog ends here without storing anything.
            if (fbDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }


            // The chosen folder is only stored when the entry returned for EditTXTFile is still
            // checked.
            var items = SoftwareHelper.GetSelectedMenu(RightMenuMode.EditTXTFile);
            if (items != null && items.IsItemChecked)
            {
                // The folder path becomes the entry's stored path, and the entry is unchecked and
                // marked public before InstallSuccessFull is given it.
                items.TForPathSaveToRegistry = fbDialog.SelectedPath;
                items.IsItemChecked = false;
                items.IsPublicItem = true;
                items.RightMenuMode = Convert.ToString((int)RightMenuMode.EditTXTFile);
                SwitchWidgetHelper.InstallSuccessFull(items);
            }
            else
            {
                // Reached when the entry is missing or unchecked, so the picked folder is
                // discarded.
                await Task.Delay(40);
                fbDialog.SelectedPath = "";
            }
        }

        /// <summary>
        /// 安装
        /// </summary>
        public void Installtion()
        {
            // The checked entries are captured here, on the calling thread, before the work moves
            // to the thread pool.
            var items = ApplicationsMenuCollections.Where(x => x.IsItemChecked == true).ToList();
            Action<object> action = (p) =>
            {
                if (items != null && !(items.Count < 1))
                {
                    foreach (var item in items)
                    {
                        // Item1 8 and 7 use their own installers. Every other Item1 goes to
                        // SwitchWidget.Install with its stored path.
                        if ((item.Item1 != 8) && (item.Item1 != 7))
                        {
                            var path = item.TForPathSaveToRegistry;
                            // Entry 9 reaches this branch only together with an earlier checked
                            // entry, e.g. checking 2 and 9. It then installs with
                            // Constants.WebToAppData instead of its stored path.
                            if (item.Item1 == 9) path = Constants.WebToAppData;

                            SwitchWidget.Install(item.Item1, path);
                        }
                        else
                        {
                            if (item.Item1 == 8)
                            {
                                SetRegistry.RegisterUninstall();
                            }
                            else
                            {
                                SoftwareHelper.InstallPackage();
                            }

                        }
                    }
                }
            };
            Action<object> action2 = (p) =>
            {
                SwitchWidgetHelper.InstallSuccessFull();
            };
            Action<object> action3 = (p) =>
            {
                ApplicationsMenuCollections.Where(x => x.IsItemChecked).ToList().ForEach(x => x.IsItemChecked = false);
            };
            // The three steps run in order on the thread pool: install, report success, then clear
            // the checks. Each later step runs only when the previous one completed; a failed
            // install is logged. Clearing IsItemChecked happens off the UI thread.
            Task t2 = Task.Factory.StartNew(action, null);
            // On a fault, t3 and t4 are cancelled instead of run, so the entries stay checked.
            t2.ContinueWith(t => NLogHelper.Error("安装出错:" + t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
            Task t3 = t2.ContinueWith(action2, TaskContinuationOptions.OnlyOnRanToCompletion);
            Task t4 = t3.ContinueWith(action3, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
        

        /// <summary>
        /// 获取最大的右键菜单图标版本
        /// </summary>
        /// <returns></returns>
        public static List<int> GetUninstallMaxVersionList(List<int> values= null)
        {
            // Returns the list it is given unchanged, or null when called without an argument.
            return values;
        }
    }
}
