/*
 * A partial view model behind a list of items: it holds the item collection, the two context-menu
 * view models, the empty-list tip, layout heights and debug and repair flags, each raised through
 * Set so bindings refresh. Instance actions find the selection by the IsSelected flag on Items,
 * then pass the item to a menu view model, GlobalCache, the permission check or Explorer. Static
 * helpers open an item's folders without an instance. Several actions record a behavior id through
 * GlobalCache before doing their work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.V2.Root.RightMenu;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        #region C#属性

        private DataType dataType;
        private RightMenuViewModel rightMenuViewModel;
        private CollectRightMenuViewModel collectRightMenuViewModel;

        private ObservableCollection<ThingInfo> items;


        private NoDataTipViewModel? noDataTipViewModel;


        private int imageAreaHeight;
        private int textAreaHeight;
        private bool isDebug;
        private bool isShowRepairButton;


        /// <summary>
        /// Unlike the other properties, the setter assigns the field directly without Set, so
        /// bindings get no change notification when DataType changes.
        /// </summary>
        public DataType DataType
        {
            get => dataType;
            set
            {
                dataType = value;

            }
        }

        /// <summary>
        /// Returns the same fixed element name on every read.
        /// </summary>
        public string RepairElementName => "RepairButton";


        /// <summary>
        /// 右键菜单
        /// </summary>
        public RightMenuViewModel RightMenuViewModel
        {
            get => rightMenuViewModel;
            set => Set(ref rightMenuViewModel, value);
        }
        /// <summary>
        /// 收藏文件夹右键菜单
        /// </summary>
        public CollectRightMenuViewModel CollectRightMenuViewModel
        {
            get => collectRightMenuViewModel;
            set => Set(ref collectRightMenuViewModel, value);
        }

        /// <summary>
        /// 图片视图的所有图片
        /// </summary>
        public ObservableCollection<ThingInfo> Items
        {
            get => items;
            set => Set(ref items, value);
        }

        /// <summary>
        /// 没有数据时的提示
        /// </summary>
        public NoDataTipViewModel? NoDataTipViewModel
        {
            get => noDataTipViewModel;
            set => Set(ref noDataTipViewModel, value);
        }



        public int ImageAreaHeight
        {
            get => imageAreaHeight;
            set => Set(ref imageAreaHeight, value);
        }

        public int TextAreaHeight
        {
            get => textAreaHeight;
            set => Set(ref textAreaHeight, value);
        }

        public bool IsDebug
        {
            get => isDebug;
            set => Set(ref isDebug, value);
        }

        public bool IsShowRepairButton
        {
            get => isShowRepairButton;
            set => Set(ref isShowRepairButton, value);
        }


        #endregion



        #region 静态方法

        /// <summary>
        /// 打开文件夹（打开对应的资源所在的文件夹）
        /// </summary>
        /// <param name="selItem">对应到的图片Element</param>
        public static void OpenSourceFile(ThingInfo selItem)
        {
            // Opening a folder is gated by the JumpExplorer permission for the item's data type.
            if (!PermissionUtil.IsCanOperate(selItem.DataType, OperateType.JumpExplorer, true))
            {
                return;
            }

            // For an item that is not related, only its own folder is opened, and an alert is
            // shown if it is missing.
            if (!selItem.IsRelated)
            {
                // ResPath is checked with Directory.Exists, which is false for a file path as well
                // as a missing one, so either case shows the tip.
                string filePath = selItem.ResPath;

                if (!Directory.Exists(filePath))
                {
                    // The tip text is looked up from the application resources; if the key is
                    // absent, TryFindResource yields null and the message is just the path and a
                    // space.
                    MessageBox.Show($"{filePath} {Application.Current.TryFindResource("DirNotExistTip")}");
                    return;
                }
                System.Diagnostics.Process.Start("explorer", filePath);
                return;
            }


            // For a related item every path of every renderer is tried, so each existing folder
            // opens its own Explorer window; missing paths are skipped without any alert, and an
            // empty RendererList opens nothing.
            foreach (RendererPath renderer in selItem.RendererList)
            {
                foreach (string path in renderer.Paths)
                {
                    if (Directory.Exists(path))
                    {
                        System.Diagnostics.Process.Start("explorer", path);
                    }
                }
            }


        }

        /// <summary>
        /// 打开nas缓存文件夹
        /// </summary>
        /// <param name="thingInfo"></param>
        public static async void OpenNasCacheSourceFile(ThingInfo thingInfo)
        {
            // The NAS copy is fetched into the local cache first; its folder is then opened.
            string path = await GlobalCache.GetNasResFilesCache(thingInfo, true);

            // An empty result or a missing folder ends the call silently. Being async void,
            // callers cannot await or observe completion.
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                System.Diagnostics.Process.Start("explorer", path);
            }
        }



        #endregion




        #region C#方法




        public bool GetSelectedItem(out ThingInfo? selItem)
        {
            // Scans Items in order and takes the first selected entry, so with several items
            // selected only the first is returned.
            selItem = Items.FirstOrDefault(x => x.IsSelected);

            return selItem != null;
        }

        public List<ThingInfo> GetSelectedItems()
        {
            // Builds a new list each call; it is empty when nothing is selected.
            return Items.Where(x => x.IsSelected).ToList();
        }



        /// <summary>
        /// params lets callers pass one item, several, or an array; a call with no arguments
        /// forwards an empty array.
        /// </summary>
        public void DeleteSourceFile(params ThingInfo[] items)
        {
            // DeleteItemInternal asks for confirmation; nothing is deleted unless the user confirms.
            DeleteItemInternal(items);
        }

        /// <summary>
        /// 修改资源信息
        /// </summary>
        public void ModifyResInfo()
        {
            // With no selection nothing happens; with several selected, only the first in Items
            // order is edited.
            if (!GetSelectedItem(out ThingInfo? selItem))
            {
                return;
            }

            // The menu's edit action works on the item it is handed.
            if (RightMenuViewModel == null)
            {
                return;
            }
            // ResInfo is assigned before Modify is called, because Modify acts on ResInfo.
            RightMenuViewModel.ResInfo = selItem;
            RightMenuViewModel.Modify();
        }



        /// <summary>
        /// 传到在线搜图
        /// </summary>
        public void GotoOnlineSearchImage(ThingInfo thingInfo)
        {
            // The behavior id is recorded before the lookup, whether or not a usable URL results.
            GlobalCache.RecordUserBehavior(BehaviorUid.List1);

            string? imageUrl = "";

            imageUrl = GlobalCache.GetCacheImageUrl(false, thingInfo.CoverImageUrl);

            this.GotoOnlinePageSearchImage(imageUrl);
        }


        public async void GotoOnlinePageSearchImage(string imageUrl)
        {
            // The await hands control back to the caller first; the browser opens about 10 ms
            // later in the continuation.
            await Task.Delay(10);

            // The image URL is URL-encoded so its own ?, & and / stay inside the q value; for
            // example "a b&c" becomes "a+b%26c".
            GlobalCache.OpenBrowserUrl("https://www.bing.com/images/search?view=detailV2&iss=sbi&form=SBIIRP&sbisrc=UrlPaste&q=imgurl:" + HttpUtility.UrlEncode(imageUrl));
        }


        /// <summary>
        /// 设置为常用
        /// </summary>
        /// <param name="thingInfo"></param>
        public async void SettingOftenUse(ThingInfo thingInfo)
        {
            // Fire-and-forget: the call returns at the first await and the caller cannot wait for
            // the result.
            await this.SettingOftenUseToRes(thingInfo, true);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="thingInfo"></param>
        public void SettingCollect(ThingInfo thingInfo)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.List2);
            // The static DoCollectRes is called with a one-element array, so this works whether or
            // not RightMenuViewModel is set.
            LocalManagement.ViewModels.V2.Root.RightMenu.RightMenuViewModel.DoCollectRes(new[] { thingInfo });
        }

        /// <summary>
        /// 上传到云
        /// </summary>
        /// <param name="thingInfo"></param>
        public void UploadLocalResToCloud(ThingInfo thingInfo)
        {

            GlobalCache.RecordUserBehavior(BehaviorUid.List7);
            // Show takes an array, so the single item is wrapped in a one-element array.
            UploadLocalResViewModel.Show(new[]
            {
                thingInfo
            });


        }


        #endregion
    }
}
