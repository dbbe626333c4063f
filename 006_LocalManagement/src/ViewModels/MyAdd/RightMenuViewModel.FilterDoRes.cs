using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// The members other menu pieces call, which only the pieces kept out (RightMenuViewModel.SourceFile.Aside,
    /// .ResActions.Aside and .DoRes, another product's bodies) defined.
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 是否能进行合成全景图
        /// </summary>
        public bool CanCompositePanorama()
        {
            // A panorama is composed from a resource that is not one already and has an image.
            if (ResInfo == null || ResInfo.IsPanorama)
                return false;
            return ResInfo.ImageList?.Any(x => !string.IsNullOrEmpty(x.ImageRelativePath)) == true;
        }

        /// <summary>
        /// 按在线状态筛选所选资源
        /// </summary>
        private bool TryGetFilteredRes(bool isOnline, out List<ThingInfo> infos)
        {
            infos = null;

            // Keeps only the items whose online flag matches isOnline. If none match, a warning is
            // shown, infos stays null, and the method returns false.
            var list = ResInfos.Where(m => m.IsOnline == isOnline).ToList();
            if (!list.Any())
            {
                GlobalInfo.Tip.ShowCenterTip($"所选{(isOnline ? "在线资源" : "本地资源")}暂不支持该操作");
                return false;
            }

            infos = list;
            return true;
        }
    
        /// <summary>
        /// The online resources among the items: the one ResDto itself when there is exactly one,
        /// otherwise a list of them.
        /// </summary>
        static object BuildResDtos(params ThingInfo[] thingInfos)
        {
            List<ResDto> resDtos = thingInfos.Where(o => o.IsOnline).Select(o => o.GetOnlineResDto()).ToList();
            if (resDtos.Count == 1)
                return resDtos.First();
            return resDtos;
        }

        /// <summary>
        /// 下载资源
        /// </summary>
        public static void DoDownloadRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o.IsOnline)) return;
            CommonStaticProperty.Instance.ShowDownloadDialog(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 喜欢的资源
        /// </summary>
        public static void DoLikeRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o.IsOnline)) return;
            CommonStaticProperty.Instance.LoveResCommand?.Execute(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 对比资源
        /// </summary>
        public static void DoCompareRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o.IsOnline)) return;
            CommonStaticProperty.Instance.CompareResCommand?.Execute(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 收藏资源
        /// </summary>
        public static void DoCollectRes(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o.IsOnline)) return;
            CommonStaticProperty.Instance.CollectResCommand?.Execute(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 通过指定网站下载
        /// </summary>
        public void DoToWebsiteDownload(params ThingInfo[] thingInfos)
        {
            if (!thingInfos.Any(o => o.IsOnline)) return;
            CommonStaticProperty.Instance.ToWebsiteDownloadCmd?.Execute(BuildResDtos(thingInfos));
        }

        /// <summary>
        /// 置顶
        /// </summary>
        public Task<bool> DoSetTopRes(ThingInfo thingInfo)
        {
            return SetTopAsync(thingInfo);
        }

        /// <summary>
        /// 取消置顶
        /// </summary>
        public void DoCancelSetTopRes(ThingInfo thingInfo)
        {
            SetTopRes(thingInfo);
        }

        /// <summary>
        /// 设置星级
        /// </summary>
        public Task<bool> DoSetStar(ThingInfo thingInfo, int stars)
        {
            return RangeRatingResAsync(thingInfo, stars);
        }
    }
}
