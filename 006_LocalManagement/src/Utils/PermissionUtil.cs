/*
 * Decides whether the current user may run a data operation or use a classify for a resource,
 * based on the global enterprise permission set. The operation check maps each kind of operation
 * to a company permission through GlobalInfo. The classify check differs by resource state. For an
 * online resource, its own classify id must appear in the company's download list. For a local
 * resource, the code first climbs the cached classify tree to the top-level ancestor, and that
 * ancestor's id must appear in the local list. GetClassList chooses the list for each data type.
 * On refusal a center tip is shown unless suppressed.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LocalManagement.Utils
{
    public abstract class PermissionUtil
    {

        /// <summary>
        /// 检查数据操作权限
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="opType"></param>
        /// <returns></returns>
        public static bool IsCanOperate(DataType dataType ,OperateType opType, bool isShowTip = true)
        {
            // Operations that change the library need the enterprise modify right; the others are open.
            switch (opType)
            {
                // Compression is checked against its own permission rather than the modify right.
                case OperateType.Compress:
                    return GlobalInfo.IsHaveCompanyPermission(Permissions.CompressPackage, isShowTip);
                case OperateType.Add:
                case OperateType.ADD:
                case OperateType.Edit:
                case OperateType.EDIT:
                case OperateType.EditName:
                case OperateType.editRes:
                case OperateType.Delete:
                case OperateType.DELETE:
                case OperateType.Modify:
                case OperateType.ModifyResAttribute:
                case OperateType.Update:
                case OperateType.UPDATE:
                case OperateType.MOVE:
                case OperateType.RENAME:
                    return GlobalInfo.IsHaveCompanyPermission(Permissions.ModifyAll, isShowTip);
                default:
                    return true;
            }

        }

        /// <summary>
        /// 是否可以使用本地分类
        /// </summary>
        /// <param name="res"></param>
        /// <param name="isShowTip"></param>
        /// <returns></returns>
        public static bool IsCanUseClassify(ThingInfo res, bool isShowTip = true)
        {
            // ResApiInfo must be non-null here, because the classify id is always read from it,
            // whether the resource is online or local.
            return IsCanUseClassify(res.IsOnline, res.DataType, res.ResApiInfo.class_id, isShowTip);
        }

        /// <summary>
        /// 是否可以使用本地分类
        /// </summary>
        /// <param name="resType"></param>
        /// <param name="curClassId"></param>
        /// <returns></returns>
        public static bool IsCanUseClassify(bool isOnline, DataType resType, int curClassId,bool isShowTip)
        {
            string className = "";

            // Non-enterprise users and root-role holders pass every classify check. With `?.`, a
            // null permission set does not count as root, so the check falls through to the lists.
            if (!GlobalInfo.IsEnterprise || GlobalInfo.CompanyPermission?.is_root_role == 1)
                return true;

            // Application resources skip the classify check whether they are online or local.
            if (resType == DataType.Application)
                return true;

            if (isOnline)
            {
                // Online resources are matched by their own classify id, not by a root ancestor. A
                // null list denies access, for example when no permission set is loaded.
                int[] downClassList = GetClassList(resType, true);
                bool canUse = downClassList != null && downClassList.Contains(curClassId);
                if (!canUse && isShowTip)
                    GlobalInfo.Tip.ShowCenterTip("您没有该分类的权限,详情参考您认证站点的权限策略.");
                return canUse;
            }

            // Default root id used when curClassId is -1. Access then depends on whether the local
            // list contains this value.
            int rootClassId = 100000000;

            if (curClassId == -1)
            {
                className = "根分类";
            }
            else
            {
                var classes = GlobalCache.GetClassifyList(resType, true);

                LocalClassifyInfo tempClass = classes.FirstOrDefault(t => t.class_id == curClassId);

                // A classify id that is missing from the cache denies access without showing a
                // tip.
                if (tempClass == null)
                    return false;

                // Climbs parent links to the topmost ancestor. For example, class 7 with pid 3,
                // where class 3 has pid 0, gives root 3. If a parent is missing from the cache,
                // the last class found is treated as the root.
                while (tempClass.class_pid > 0)
                {
                    int classId = tempClass.class_pid;
                    LocalClassifyInfo parentClass = classes.FirstOrDefault(t => t.class_id == classId);
                    if (parentClass == null)
                        break;
                    tempClass = parentClass;
                }

                rootClassId = tempClass.class_id;
                className = tempClass.class_name;
            }

            bool res = false;

            // Local permissions are granted per top-level classify, so only the root id is tested.
            int[] classList = GetClassList(resType, false);
            res = classList != null && classList.Contains(rootClassId);

            if (!res & isShowTip)
            {
                // The tip names the root classify, or the root label for -1, not the resource's
                // own classify.
                var tip = "您没有该分类(" + className + ")的权限,详情参考您认证站点的权限策略.";

                GlobalInfo.Tip.ShowCenterTip(tip);
            }


            return res;
        }

        /// <summary>
        /// 是否可以使用本地分类
        /// </summary>
        /// <param name="resList"></param>
        /// <returns></returns>
        public static bool IsCanUseClassify(IEnumerable<ThingInfo> resList)
        {
            bool isCan = true;

            foreach (var item in resList)
            {

                // Per-item tips are suppressed so that at most one tip appears, and the loop stops
                // at the first denied item. An empty list returns true without a tip.
                if (!IsCanUseClassify(item, false))
                {
                    isCan = false;
                    break;
                }
            }

            if (!isCan)
            {
                GlobalInfo.Tip.ShowCenterTip("您没有该分类的权限,详情参考您认证站点的权限策略");
            }
            return isCan;
        }

        /// <summary>
        /// The company's classify ids for a data type: the download list for online resources,
        /// the local list otherwise; null for types without a list.
        /// </summary>
        private static int[] GetClassList(DataType resType, bool isOnline)
        {
            // With no permission set this returns null, which both callers treat as denial.
            CompanyPermission permissionInfo = GlobalInfo.CompanyPermission;
            if (permissionInfo == null)
                return null;
            switch (resType)
            {
                case DataType.Model:
                    return isOnline ? permissionInfo.down_model_class : permissionInfo.local_model_class;
                case DataType.Material:
                    return isOnline ? permissionInfo.down_caizhi_class : permissionInfo.local_caizhi_class;
                case DataType.Texture:
                    return isOnline ? permissionInfo.down_tietu_class : permissionInfo.local_tietu_class;
                case DataType.Light:
                case DataType.LightCase:
                    return isOnline ? permissionInfo.down_lighting_class : permissionInfo.local_lighting_class;
                case DataType.SU:
                    return isOnline ? permissionInfo.down_su_class : permissionInfo.local_su_class;
                // Inspiration has only a local list, so that list is returned even when isOnline
                // is true.
                case DataType.Inspiration:
                    return permissionInfo.local_inspiration_class;
                default:
                    return null;
            }
        }

    }
}
