/*
 * Backs the right-click menu of the inspiration image list. Show reads the current selection from
 * the list view model, picks either the single-item or the multi-item menu, and checks conversion
 * state, load state, login and classify permission before making it visible. LoadData must run
 * first, because it builds the menu item models and sets the loaded flag. Single-item actions work
 * on ResInfo and batch actions on ResInfos, both filled by Show. Downloading fetches a URL from
 * the inspiration API and saves the image under a per-id folder on the current disk; export and
 * delete reuse that folder through ResPath and IsHaveSourceFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;
using LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent;

namespace LocalManagement.ViewModels.V2.Inspiration.RightMenu
{
    public class InsRightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Fixed to Inspiration in the constructor. It is passed to the operation permission checks
        /// and is also used to look up the content panel after a delete.
        /// </summary>
        private readonly DataType _dataType;
        /// <summary>
        /// Supplies the selection for Show. When it is null, Show calls ShowMenu with ResInfo still
        /// null, so no menu appears.
        /// </summary>
        private readonly InsImageViewModel _listVm;

        public DataType DataType => _dataType;
        public InsImageViewModel ResListVm => _listVm;

        public InsRightMenuViewModel(InsImageViewModel listVm)
        {
            _listVm = listVm;
            _dataType = DataType.Inspiration;
        }

        /// <summary>
        /// Set only by Show, and only when more than one item is selected. The batch actions read
        /// it.
        /// </summary>
        private List<InspirationInfo> _resInfos;

        public List<InspirationInfo> ResInfos
        {
            get => _resInfos;
            set => _resInfos = value;
        }

        /// <summary>
        /// Set only by Show when exactly one item is selected. The single-item actions read it.
        /// </summary>
        private InspirationInfo _resInfo;
        
        public InspirationInfo ResInfo
        {
            get { return _resInfo; }
            set
            {
                _resInfo = value;
            }
        }

        /// <summary>
        /// Becomes true at the end of LoadData. Show refuses to open while it is false, so the menu
        /// item models are never null when ShowMenu sets IsSelected on them.
        /// </summary>
        private bool _isLoaded;

        private bool IsLoaded
        {
            get => _isLoaded;
            set => _isLoaded = value;
        }
        
        private bool _isShow;

        /// <summary>
        /// Raises change notification through Set so the bound single-item menu opens or closes.
        /// </summary>
        public bool IsShowMenu
        {
            get => _isShow;
            set => Set(ref _isShow, value);
        }

        #region Properties

        private CommonModel _modifyResModel;

        public CommonModel ModifyResModel
        {
            get => _modifyResModel;
            set => Set(ref _modifyResModel, value);
        }

        private CommonModel _downloadResModel;

        public CommonModel DownloadResModel
        {
            get => _downloadResModel;
            set => Set(ref _downloadResModel, value);
        }

        private CommonModel _lookSourceResModel;

        public CommonModel LookSourceResModel
        {
            get => _lookSourceResModel;
            set => Set(ref _lookSourceResModel, value);
        }

        private CommonModel _deleteResModel;

        public CommonModel DeleteResModel
        {
            get => _deleteResModel;
            set => Set(ref _deleteResModel, value);
        }

        #endregion

        #region 多选菜单

        /// <summary>
        /// Visibility of the batch menu. It is kept separate from IsShowMenu so that only one of
        /// the two menus is shown at a time.
        /// </summary>
        private bool _isShowMenuMultiple;
        public bool IsShowMultipleMenu
        {
            get => _isShowMenuMultiple;
            set => Set(ref _isShowMenuMultiple, value);
        }

        private CommonModel _modifyNameManyModel;
        public CommonModel ModifyNameManyModel
        {
            get => _modifyNameManyModel;
            set => Set(ref _modifyNameManyModel, value);
        }
        
        private CommonModel _modifyTagManyModel;
        public CommonModel ModifyTagManyModel
        {
            get => _modifyTagManyModel;
            set => Set(ref _modifyTagManyModel, value);
        }
        
        private CommonModel _modifyClassManyModel;
        public CommonModel ModifyClassManyModel
        {
            get => _modifyClassManyModel;
            set => Set(ref _modifyClassManyModel, value);
        }
        
        private CommonModel _exportManyModel;
        public CommonModel ExportManyModel
        {
            get => _exportManyModel;
            set => Set(ref _exportManyModel, value);
        }
        
        private CommonModel _deleteManyModel;
        public CommonModel DeleteManyModel
        {
            get => _deleteManyModel;
            set => Set(ref _deleteManyModel, value);
        }

        #endregion

        /// <summary>
        /// Builds every menu item model with id 0, a localized label, an icon and clickable state,
        /// then marks the view model as loaded.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            ModifyResModel = new CommonModel(0, LanguageManager.GetValue("修改素材属性"), isHaveBtnIcon: true, isCanBeClick: true);
            DownloadResModel = new CommonModel(0, LanguageManager.GetValue("下载图片到本地"), isHaveBtnIcon: true, isCanBeClick: true);
            LookSourceResModel = new CommonModel(0, LanguageManager.GetValue("查看素材来源"), isHaveBtnIcon: true, isCanBeClick: true);
            DeleteResModel = new CommonModel(0, LanguageManager.GetValue("破坏性删除图片"), isHaveBtnIcon: true, isCanBeClick: true);

            ModifyNameManyModel = new CommonModel(0, LanguageManager.GetValue("修改图片名称"), isHaveBtnIcon: true, isCanBeClick: true);
            ModifyTagManyModel = new CommonModel(0, LanguageManager.GetValue("批量修改标签"), isHaveBtnIcon: true, isCanBeClick: true);
            ModifyClassManyModel = new CommonModel(0, LanguageManager.GetValue("批量修改分类"), isHaveBtnIcon: true, isCanBeClick: true);
            ExportManyModel = new CommonModel(0, LanguageManager.GetValue("批量导出"), isHaveBtnIcon: true, isCanBeClick: true);
            DeleteManyModel = new CommonModel(0, LanguageManager.GetValue("批量删除素材"), isHaveBtnIcon: true, isCanBeClick: true);

            IsLoaded = true;
        }

        #region 单选菜单

        /// <summary>
        /// Order matters: reject while old data is converting, reject before LoadData, close any
        /// open menu, require login, and only then read the selection. An empty selection leaves
        /// both menus closed.
        /// </summary>
        public async void Show()
        {
            if (LocalManagement.ViewModels.MyAdd.Windows.OldDataToNewDataTipViewModel.IsOldDataConverting(false))
            {
                ShowSnackMsg(LanguageManager.GetValue("操作进行中_请稍后"));
                return;
            }

            if (!IsLoaded)
            {
                ShowSnackMsg(LanguageManager.GetValue("数据加载中_请稍后"));
                return;
            }

            // Passes false so that reopening the menu does not record the close behavior that the
            // actions record.
            HideMenu(false);

            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }

            // Clears the previous selection so an action cannot act on items from an earlier open.
            ResInfo = null;
            ResInfos = null;

            if (ResListVm == null)
            {
                ShowMenu();
                return;
            }

            ResInfo = null;
            ResInfos = null;

            var selectedItems = ResListVm.GetSelectedItems();
            var isSelectedItems = selectedItems.Any();
            if (!isSelectedItems)
            {
                return;
            }

            // One item goes to the single menu; for example, three selected items fill ResInfos
            // and open the batch menu instead.
            if (selectedItems.Count == 1)
            {
                ResInfo = selectedItems.First();
                ShowMenu();
            }
            else
            {
                ResInfos = selectedItems;
                ShowMultipleMenu();
            }
        }

        /// <summary>
        /// Closes both menus. The default records a user behavior event; Show passes false to skip
        /// it.
        /// </summary>
        public void HideMenu(bool isRecord = true)
        {
            IsShowMenu = false;
            IsShowMultipleMenu = false;
            if (isRecord)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.List14);
            }
        }

        private void ShowMenu()
        {
            // Also covers the case where Show found no list view model.
            if (ResInfo == null)
            {
                return;
            }

            if (!ResInfo.IsInit)
            {
                ShowSnackMsg(LanguageManager.GetValue("无此分类使用权限"));
                return;
            }

            // Stops without opening the menu when the classify permission check for the item
            // fails.
            if (!PermissionUtil.IsCanUseClassify(ResInfo.GetThingInfo(), true))
            {
                return;
            }

            // Runs the menu model changes and the visibility flag through the WPF application
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // With a local file, the look-source item is marked selected; without one, the
                // download item is marked instead.
                if (ResInfo.IsHaveSourceFile)
                {
                    DownloadResModel.IsSelected = false;
                    LookSourceResModel.IsSelected = true;
                }
                else
                {
                    DownloadResModel.IsSelected = true;
                    LookSourceResModel.IsSelected = false;
                }
                IsShowMenu = true;
            });
        }

        private void ShowMultipleMenu()
        {
            // A single uninitialized item blocks the whole batch menu.
            if (!ResInfos.All(t => t.IsInit))
            {
                ShowSnackMsg(LanguageManager.GetValue("无此分类使用权限"));
                return;
            }

            if (!PermissionUtil.IsCanUseClassify(ResInfos.Select(t => t.GetThingInfo())))
            {
                return;
            }

            IsShowMultipleMenu = true;
        }

        /// <summary>
        /// 修改素材属性
        /// </summary>
        public void ModifyRes()
        {
            HideMenu();

            // Requires the modify-attribute permission before opening the 780x485 edit dialog for
            // ResInfo.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.ModifyResAttribute, true))
            {
                return;
            }

            IoC.Get<IWindowManager>().ShowDialogAsync(new EditInspirationViewModel(ResInfo), null, WindowUtil.CreateSettings(780, 485, null));
        }

        /// <summary>
        /// 下载素材
        /// </summary>
        public async void DownloadRes()
        {
            // The progress bar wraps the download. On success, Explorer opens with ResPath
            // selected, which DownloadResAsync has just set to the per-id folder.
            HideMenu();
            GlobalInfo.Tip.ShowProgressBar(true);
            if (await DownloadResAsync(ResInfo, true))
            {
                System.Diagnostics.Process.Start("explorer", "/select,\"" + ResInfo.ResPath + "\"");
            }
            GlobalInfo.Tip.ShowProgressBar(false);
        }

        /// <summary>
        /// 下载素材
        /// </summary>
        /// <param name="isShowTip">失败信息是否以提示显示，否则只记录日志</param>
        public async Task<bool> DownloadResAsync(InspirationInfo insInfo, bool isShowTip)
        {
            // Requests download info for the inspiration id, takes the url property of the first
            // data element, strips its query string, and saves the image into a per-id folder.
            // Every failure returns false; isShowTip chooses between a snackbar and an info log
            // entry, and exceptions are logged as errors.
            try
            {
                var id = insInfo.ApiInfo.inspiration_id;

                var result = await MyAddApi.GetInspirationApi().GetResDownloadInfoAsync(id.ToString());
                if (!result.IsOk)
                {
                    if (isShowTip)
                    {
                        ShowSnackMsg(string.Format(LanguageManager.GetValue("获取素材下载地址失败_素材id_n0_错误消息_s0"), id, result.msg));
                    }
                    else
                    {
                        LogUtil.Logger.Info(string.Format(LanguageManager.GetValue("获取素材下载地址失败_素材id_n0_错误消息_s0"), id, result.msg));
                    }
                    return false;
                }

                string uri = null;
                // A missing url property returns false with neither a tip nor a log entry.
                if (!CoreUtil.TryGetProperty(result.data.First(), "url", out uri))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(uri))
                {
                    if (isShowTip)
                    {
                        ShowSnackMsg(string.Format(LanguageManager.GetValue("素材下载失败_素材id_n0_错误消息_该素材无下载链接或该下载地址已过期_请刷新列表_n直接查看图片_可生成下载链接"), id));
                    }
                    else
                    {
                        LogUtil.Logger.Info(string.Format(LanguageManager.GetValue("素材下载失败_素材id_n0_错误消息_该素材无下载链接或该下载地址已过期_请刷新列表_n直接查看图片_可生成下载链接"), id));
                    }
                    return false;
                }

                // Keeps only the part before '?', so ".../b.jpg?sig=1" becomes ".../b.jpg" and the
                // saved file is named "b.jpg".
                uri = uri.Split('?').First();
                var disk = GlobalCache.CurrentDiskInfo;
                // The disk path, the configured inspiration folder and the id are concatenated
                // with no separator added between them. For id 42 the folder ends in "42" followed
                // by a separator.
                var path = EnsureDirectory(disk.Path + GlobalCache.Config.InspirationFolder + id);
                var fullName = path + Path.GetFileName(uri);
                var isDown = await WebDownloadUtil.DownloadImageAsync(uri, fullName);

                if (!isDown)
                {
                    if (isShowTip)
                    {
                        ShowSnackMsg(string.Format(LanguageManager.GetValue("素材下载失败_素材id_n0"), id));
                    }
                    else
                    {
                        LogUtil.Logger.Info(string.Format(LanguageManager.GetValue("素材下载失败_素材id_n0"), id));
                    }
                    return false;
                }
                // ResPath is set to the folder, not the file. LookSourceRes, ExportMany and
                // DeleteInspirations all rely on that folder.
                insInfo.IsHaveSourceFile = true;
                insInfo.ResPath = path;

                return true;
            }
            catch (Exception ex)
            {
                LogUtil.Logger.Error(ex, LanguageManager.GetValue("素材下载异常"));
                return false;
            }
        }

        /// <summary>
        /// 查看素材来源
        /// </summary>
        public void LookSourceRes()
        {
            HideMenu();
            // Opens Explorer with the item's folder selected.
            System.Diagnostics.Process.Start("explorer", "/select,\"" + ResInfo.ResPath + "\"");
        }

        /// <summary>
        /// 破坏性删除素材
        /// </summary>
        public async void DeleteRes()
        {
            HideMenu();
            // Deletes the single selected item; the confirmation prompt happens inside
            // DeleteInspirations.
            await DeleteInspirations(ResInfo);
        }

        #endregion

        #region 多选菜单

        /// <summary>
        /// 批量修改图片名称
        /// </summary>
        public void ModifyNameMany()
        {
            HideMenu();
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.ModifyResAttribute, true))
            {
                return;
            }
            // Opens a 380x260 rename dialog covering all selected items.
            IoC.Get<IWindowManager>().ShowDialogAsync(new EditInspirationNameViewModel(ResInfos), null, WindowUtil.CreateSettings(380, 260, null));
        }

        /// <summary>
        /// 批量修改图片标签
        /// </summary>
        public async void ModifyTagMany()
        {
            HideMenu();
            // Delegates to the tag view model's static batch method for the whole selection.
            await LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.TagViewModel.BatchModifyInspirationTags(ResInfos);
        }
        
        /// <summary>
        /// 批量修改图片分类
        /// </summary>
        public async void ModifyClassMany()
        {
            HideMenu();
            // When the first tuple value is true, the list is filtered again so that it reflects
            // the new classification.
            var result = await SelectInsClassifyViewModel.OpenClassifyView(ResInfos);
            
            if (result.Item1)
            {
                ResListVm.ResListFilter();
            }
        }
        
        /// <summary>
        /// 批量导出素材图片
        /// </summary>
        public async void ExportMany()
        {
            // Cancelling the folder picker exits before anything is created. The export subfolder
            // name comes from a localized format filled with the current time.
            string folder = null;
            if (!FileUtil.SelectFolder(LanguageManager.GetValue("选择导出目录"), ref folder))
            {
                return;
            }

            var exportPath = EnsureDirectory(folder + string.Format(LanguageManager.GetValue("导出目录名_n0"), DateTime.Now));

            // Runs on the thread pool, and items are processed one at a time.
            await Task.Run(async () =>
            {
                int successCount = 0;
                int failCount = 0;

                foreach (var insInfo in ResInfos)
                {
                    try
                    {
                        // Downloads again when there is no local file or its folder is gone.
                        // Passing false means download failures go to the log rather than the UI.
                        if (!insInfo.IsHaveSourceFile || !Directory.Exists(insInfo.ResPath))
                        {
                            if (!await DownloadResAsync(insInfo, false))
                            {
                                failCount++;
                                continue;
                            }
                        }

                        // Leading and trailing underscores are trimmed from the name. If the
                        // trimmed name is empty, the first file's own name is used, and that value
                        // is then kept for the item's remaining files.
                        var name = insInfo.ResName.Trim('_');
                        // Copies every file under the item's folder, including subfolders.
                        var files = Directory.GetFiles(insInfo.ResPath, "*.*", SearchOption.AllDirectories);
                        for (int i = 0; i < files.Length; i++)
                        {
                            var file = files[i];
                            if (string.IsNullOrEmpty(name))
                            {
                                name = Path.GetFileNameWithoutExtension(file);
                            }

                            // Name clashes in the export folder get a numbered suffix instead of
                            // overwriting.
                            var target = GetUniqueFilePath(exportPath + (name + Path.GetExtension(file)));
                            File.Copy(file, target);
                        }

                        // Counts items, not files.
                        successCount++;
                    }
                    catch (Exception ex)
                    {
                        failCount++;
                        LogUtil.Logger.Error(ex, LanguageManager.GetValue("素材导出异常"));
                    }
                }

                // If all items fail, the failure message is shown; if some fail, both counts are
                // shown; if none fail, the success message is shown. An empty selection shows
                // nothing.
                if (failCount > 0 && successCount == 0)
                {
                    ShowSnackMsg(LanguageManager.GetValue("素材导出失败"));
                }
                else if (failCount > 0)
                {
                    ShowSnackMsg(string.Format(LanguageManager.GetValue("素材导出完成_成功_n0_失败_n1"), successCount, failCount));
                }
                else if (successCount > 0)
                {
                    ShowSnackMsg(LanguageManager.GetValue("素材导出成功"));
                }
            });
        }
        
        /// <summary>
        /// 批量删除素材
        /// </summary>
        public async void DeleteMany()
        {
            // Copies the list into an array to fill the params argument.
            await DeleteInspirations(ResInfos.ToArray());
        }
        #endregion

        #region Function

        /// <summary>
        /// 破坏性删除灵感图片
        /// </summary>
        public async Task<bool> DeleteInspirations(params InspirationInfo[] inspirationInfos)
        {
            // No ids means nothing to delete, so the method reports success without a prompt.
            int[] apiIds = inspirationInfos.Select(t => t.ApiInfo.inspiration_id).ToArray();

            if (!apiIds.Any())
            {
                return true;
            }

            // The confirmation wording switches between singular and plural when more than one id
            // is present. If the user declines, the method returns false.
            var result = await GlobalInfo.MsgConfirm("您确定要删除" + (apiIds.Count() > 1 ? "选中的素材" : "该素材") + "吗？", "");

            if (!result) return false;
            
            // Deletes all ids on the server in one request. On failure, the list and local files
            // are left untouched.
            var webResult = await MyAddApi.GetInspirationApi().DeleteResAsync(apiIds);

            if (!webResult.IsOk)
            {
                ShowSnackMsg(string.Format(LanguageManager.GetValue("破坏性删除素材失败_n错误消息_s0"), webResult.msg));
                return false;
            }

            // When the content panel exists, the removed items are taken out of its image list
            // before it refreshes.
            var dataTpContent = (DataTypeContent) GlobalCache.GetDataTypeContentPanel(DataType);

            if (dataTpContent != null)
            {
                foreach (var insInfo in inspirationInfos)
                {
                    dataTpContent.InsImageListContent.InsImageViewModel.Items.Remove(insInfo);
                }

                await dataTpContent.Refresh(true);
            }

            // Local folders go to the recycle bin in the background, and only for items that have
            // a local file. This task is not awaited, so true can be returned before the folders
            // are gone.
            Task.Run(new Action(() =>
            {
                foreach (var insInfo in inspirationInfos)
                {
                    if (insInfo.IsHaveSourceFile)
                    {
                        FileUtil.DeleteToRecycleBin(insInfo.ResPath);
                    }
                }
            }));

            return true;
        }

        /// <summary>
        /// 创建目录并返回以分隔符结尾的路径
        /// </summary>
        private static string EnsureDirectory(string path)
        {
            // Creates the directory if needed and returns the path with exactly one trailing
            // separator, so both "C:\x" and "C:\x\" become "C:\x\". Callers can then append file
            // names directly.
            Directory.CreateDirectory(path);
            return path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 文件已存在时返回带序号的新文件名
        /// </summary>
        private static string GetUniqueFilePath(string path)
        {
            // Returns the path unchanged when it is free. Otherwise it counts up from 1: if
            // "a.jpg" and "a(1).jpg" exist, the result is "a(2).jpg".
            if (!File.Exists(path))
            {
                return path;
            }

            var dir = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            var index = 1;
            string newPath;
            do
            {
                newPath = Path.Combine(dir, $"{name}({index++}){ext}");
            } while (File.Exists(newPath));

            return newPath;
        }

        #endregion

    }
}
