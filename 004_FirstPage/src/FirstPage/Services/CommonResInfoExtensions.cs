using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using System.IO;

namespace FirstPage
{
    /// <summary>
    /// The detail page's description of a resource for the download service and the permission checks.
    /// </summary>
    public static class CommonResInfoExtensions
    {
        public static void SetDownloadDescriptionServerType(this CommonResInfo info, int type)
        {
            info.TypeId = type;
        }

        public static void SetDownloadDescriptionRes(this CommonResInfo info, ResDto res)
        {
            info.ResourceId = res.LLID;
            info.ll_id = res.LLID;
            info.Name = res.ResName;
            info.ResPath = res.ResPath;
            info.LLIDAlias = res.LLIDAlias;
        }

        /// <summary>
        /// Whether the resource is on this machine (its folder or file exists); a tip when not.
        /// </summary>
        public static bool CheckIsExist(this CommonResInfo info, bool isShowTip)
        {
            var exists = !string.IsNullOrEmpty(info.ResPath) && (Directory.Exists(info.ResPath) || File.Exists(info.ResPath));
            if (!exists && isShowTip)
                GlobalInfo.Tip.ShowCenterTip("资源不存在");
            return exists;
        }

        /// <summary>
        /// Whether the user may act on the resource (signed in; see PermissionHelper).
        /// </summary>
        public static bool CheckOperate(this CommonResInfo info, bool isShowTip)
        {
            return PermissionHelper.CheckResPermission(info, isShowTip);
        }

        /// <summary>
        /// Whether an operation applies to a kind of resource: every kind but None; a tip when not.
        /// </summary>
        public static bool IsContain(this DataType type, OperateType operate, bool isShowTip)
        {
            var ok = type != DataType.None;
            if (!ok && isShowTip)
                GlobalInfo.Tip.ShowCenterTip($"{type}: {operate}");
            return ok;
        }
    }
}
