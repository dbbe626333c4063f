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

        private DataType dataType4;
        private RightMenuViewModel rightMenuViewModel;
        private CollectRightMenuViewModel collectRightMenuViewModel;

        private ObservableCollection<ThingInfo> items2;


        private NoDataTipViewModel? noDataTipViewModel;


        private int imageAreaHeight;
        private int textAreaHeight;
        private bool isDebug;
        private bool isShowRepairButton;


        public DataType DataType
        {
            get => dataType4;
            set
            {
                dataType4 = value;

            }
        }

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
            get => items2;
            set => Set(ref items2, value);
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
            // Only UWP continues; every other platform gets an alert and returns.
            if (!App.IsUwp())
            {
                UiUtils.Alert($"{Application.Current.TryFindResource("DeleteSourceFileUnsupportTip")}");
                return;
            }


            // Opening a folder is gated by the Delete permission for the item's data type.
            if (!PermissionUtil.IsCanOperate(selItem.DataType, OperateType.Delete, true))
            {
                return;
            }

            if (!CheckOperationAvailable(selItem))
            {
                return;
            }


            // For an item that is not related, only its own path is checked and an alert is shown
            // if it is missing. The method returns either way.
            if (!IsThingRelated(selItem))
            {
                string filePath = selItem.Result.AbsolutePath();

                if (!Directory.Exists(filePath))
                {
                    UiUtils.Alert($"{filePath} {Application.Current.TryFindResource("DirNotExistTip")}");
                }
                return;
            }


            // Every renderer path that exists is opened, and missing ones are skipped with no
            // message.
            foreach (RendererPath renderer in selItem.RendererList)
            {
                foreach (string path in renderer.Paths)
                {
                    if (Directory.Exists(path))
                    {
                        OpenDirOnlyOpenExistOne(path);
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
            if (!App.IsUwp())
            {
                UiUtils.Alert($"{Application.Current.TryFindResource("DeleteSourceFileUnsupportTip")}");
                return;
            }

            // The short await hands control back to the caller before any server request starts.
            // Because the method is async void, callers cannot await it or observe its exceptions.
            await Task.Delay(10);

            // The app id is fetched first because the search request below needs it as a
            // parameter.
            string appIdUrl = await PublicDataManager.GetApiServerUrl(GlobalCache.Setting.CurrentSettingServerIndex) + "/api/v2/app-id";
            string appId = await Common.GetClientIdAsync(appIdUrl);

            string serverUrl = await PublicDataManager.GetApiServerUrl(GlobalCache.Setting.CurrentSettingServerIndex) + "/api/v2/ranges/search";
            string r = await Common.GetGenreAsync(serverUrl, appId, thingInfo.Uid);

            // The reply is read into the shape { data: [...] }, and each entry is converted to a
            // ThingInfo. A null result or an empty list ends the method with no message.
            List<ThingInfo>? thingInfoList = Common.DeserializeAnonymous(r, new
            {
                data = new X.ThingInfo01Dto[] { }
            })?.data.Select(x => X.ToThingInfo(x)).ToList();

            if (thingInfoList == null)
            {
                return;
            }
            if (thingInfoList.Count == 0)
            {
                return;
            }

            // Only the first match from the server is used.
            ThingInfo foundThingInfo = thingInfoList[0];


            // The folder is MetaDataPath, then CACHE_PATH, then a folder for today's date in
            // yyyyMMdd form, then a timestamp string. A null timestamp becomes an empty segment.
            string destPath = Path.Combine(PelneZa.GlobalCache.Setting.MetaDataPath, LocalManagement.V.CACHE_PATH, DateTime.Now.ToString("yyyyMMdd"), PelneZa.Helpers.Common.GetDateTimeString(DateTime.Now) ?? "");

            // Each image file of the match gets one sequence name, built from its index.
            List<string> downList = FileUtil.GetFilePathListFromNONode(foundThingInfo.Result.AbsolutePath(), foundThingInfo.ImageFiles.Select((_, i) =>
            {
                return PelneZa.Helpers.FileUtils.NamingSequence(i);
            }).ToArray(),
                PelneZa.Helpers.FileUtils.NamingClipboard
                );

            // At most 30 paths are used.
            var take = downList.Take(30).ToList();
            if (take.Count == 0)
            {
                return;
            }
            else if (take.Count == 1)
            {
                OpenSourceFile(thingInfo);
            }
            else
            {
                // Several paths are linked into the new cache folder, and then that folder is
                // opened.
                FileUtil.MakeDirLinks(destPath, take);
                OpenDirOnlyOpenExistOne(destPath);
            }

        }



        /// <summary>
        /// Returns true on any platform that is not iPad, and also when it is Mac. Otherwise it
        /// handles the item itself by opening its folder or showing an error, then returns false so
        /// the caller stops. The argument must be a ThingInfo, or the cast throws.
        /// </summary>
        static bool CheckOperationAvailable(object e)
        {
            if (!App.IsIpad())
            {
                return true;
            }

            if (App.IsMac())
            {
                return true;
            }

            string filePath = ((ThingInfo)e).Result.AbsolutePath();

            if (Directory.Exists(filePath))
            {
                OpenDirOnlyOpenExistOne(filePath);
            }
            else
            {
                DialogUtil.Show(DialogIconType.ICON_ERROR,
                    Application.Current.TryFindResource("Alert")?.ToString(),
                    Common.ReplaceIdentifier2($"", GlobalCache.CurrentLanguage),
                               null);
            }

            return false;
        }

        #endregion




        #region C#方法




        public bool GetSelectedItem(out ThingInfo? selItem)
        {
            // Only the first selected item is returned; false means nothing is selected.
            selItem = Items.FirstOrDefault(x => x.IsSelected);

            return selItem != null;
        }

        public List<ThingInfo> GetSelectedItems()
        {
            // Returns a separate list, so Items can change while the caller iterates it.
            return Items.Where(x => x.IsSelected).ToList();
        }



        public void DeleteSourceFile(params ThingInfo[] items)
        {
            // DeleteItemInternal2 asks for confirmation; nothing is deleted unless the user confirms.
            DeleteItemInternal2(items);
        }

        /// <summary>
        /// 修改资源信息
        /// </summary>
        public void ModifyResInfo()
        {
            // Only the first selected item is edited, even when several are selected.
            if (!GetSelectedItem(out ThingInfo? selItem))
            {
                return;
            }

            ShowEditView(selItem);
        }



        /// <summary>
        /// 写警告文字
        /// </summary>
        /// <param name="resDirPath"></param>
        public static void WriteWarningText(string resDirPath)
        {
            try
            {
                // The file is written only on iPad, only when the folder exists, and only when the
                // lookup for RESDirectoryRoot finds at least one path in it.
                if (!App.IsIpad())
                {
                    return;
                }

                if (!Directory.Exists(resDirPath))
                {
                    return;
                }

                if (!new string[] { resDirPath }.GetFilePathListFromNONode(DataType.RESDirectoryRoot).Any())
                {
                    return;
                }

                FileUtil.WriteAllText(Path.Combine(resDirPath, "去除广告1.txt"), new List<string>() { "免责申明:", "APP开发者拒绝提供非法资源/外链，只致力提供高品质工具，所有外链资源获取于第三方，开源协议请遵守就行", "", "本应用不属于任何AI应用平台，不会也没有提供720P分辨率以上任何源代码", "", "本应用内置数字水印技术，发布成功后开发者可溯源泄露时间与渠道", "", "本产品承诺永久免费，如果你通过任何支付平台购买本产品，最终解释权归上架的平台，请及时退款并给予举报", "", "本产品禁止了大部分中国IP连接，如果你使用了多IP切换技术开始内容，最终导致账号被中国政府查收，开发者恕不负责, 禁止IP列表如下:", "印度IP", "俄罗斯IP", "菲律宾IP", "新加坡IP", "香港IP(苹果应要求不能屏蔽）", "北美IP", "欧盟IP", "日本IP", "韩国IP", "中国IP", "台湾IP", "", "如果您是高级版用户，禁止直接传播相关 bmp/png/jpg 文件，所有保存出去的图片会被水印处理，开发者可同样溯源泄露时间与渠道，最终导致账号被封责任自负" });
            }
            catch (Exception exception)
            {
                LogManager.LogError(PelneZa.Helpers.Common.GetValue(LogManager.L, LogManager.ERROR)).LogError1(exception,PelneZa.Helpers.Crypt.CreateCrypt("4bvn4a0nXDsSdNyiahJ0s11E1lyK4g72opl98d/KCk3ipbY+Yo+StR5gLURSLKiZ"));
            }
        }

        /// <summary>
        /// 传到在线搜图
        /// </summary>
        public void GotoOnlineSearchImage(ThingInfo thingInfo)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.List1);

            string? imageUrl = "";

            imageUrl = GlobalCache.GetCacheImageUrl(false, thingInfo.CoverImageUrl);

            this.GotoOnlinePageSearchImage(imageUrl);
        }


        public async void GotoOnlinePageSearchImage(string imageUrl)
        {
            await Task.Delay(10);

            // The image URL is encoded because it sits inside the query string. Without encoding,
            // a '&' or '#' in it would cut the q parameter short.
            Common.OpenAddressInBrowser("https://www.bing.com/images/search?view=detailV2&iss=sbi&form=SBIIRP&sbisrc=UrlPaste&q=imgurl:" + HttpUtility.UrlEncode(imageUrl));
        }


        /// <summary>
        /// 设置为常用
        /// </summary>
        /// <param name="thingInfo"></param>
        public async void SettingOftenUse(ThingInfo thingInfo)
        {
            var user = GlobalCache.SelectUser(GlobalCache.Setting.Account)?.Users;
            // Without a signed-in user, neither the server nor the local favourites are touched.
            if (user == null)
            {
                return;
            }

            // The server is marked first, then the local favourite is stored and shown. The
            // completion notice goes out last, after the local list is updated.
            await this.SettingOftenUseToRes(thingInfo, true);
            var v = new FavouriteItemModel()
            {
                CreationDate =
                                                DateTime.Now,
                ModificationDate =
                                                DateTime.Now,
                ThingInfo
                                = thingInfo
            };
            GlobalCache.AddFavouriteItem(user, v);

            LocalManagement.ViewModels.MyAdd.FavouriteItems.FavouriteItemsViewModel.InsertItem(v);

            Common.NotifyActionInvokeConcurrent(ENotifyType.SettingOftenUseCompleted);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="thingInfo"></param>
        public void SettingCollect(ThingInfo thingInfo)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.List2);
            LocalManagement.ViewModels.V2.Root.RightMenu.RightMenuViewModel.DoCollectRes(new[] { thingInfo });
        }

        /// <summary>
        /// 上传到云
        /// </summary>
        /// <param name="thingInfo"></param>
        public void UploadLocalResToCloud(ThingInfo thingInfo)
        {

            GlobalCache.RecordUserBehavior(BehaviorUid.List7);
            UploadLocalResViewModel.Show(new[]
            {
                thingInfo
            });


        }


        #endregion
    }
}
