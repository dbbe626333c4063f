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
            return CheckUtil.IsCanOperate(dataType, opType, isShowTip);

        }

        /// <summary>
        /// 是否可以使用本地分类
        /// </summary>
        /// <param name="res"></param>
        /// <param name="isShowTip"></param>
        /// <returns></returns>
        public static bool IsCanUseClassify(ThingInfo res, bool isShowTip = true)
        {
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

            // With permissions disabled, every category is usable.
            if (!PermissionHelper.IsEnablePermission)
                return true;

            if (resType == DataType.Application)
                return true;

            // Online resources are checked against their own class id by PermissionHelper, with no
            // walk up to the root.
            if (isOnline)
            {
                CommonResInfo resInfo = new CommonResInfo();
                resInfo.res_type = (int)resType;
                resInfo.class_id = curClassId;
                return PermissionHelper.IsCanUseRes(resInfo, isShowTip);
            }

            // This id is checked against the permission lists only when curClassId is -1 (the root
            // category).
            int rootClassId = 100000000;

            if (curClassId == -1)
            {
                className = "根分类";
            }
            else
            {
                var classes = GlobalCache.GetClassifyList(resType, true);

                LocalClassifyInfo tempClass = classes.FirstOrDefault(t => t.class_id == curClassId);

                // An id missing from the cached list is denied, and no tip is shown.
                if (tempClass == null)
                    return false;

                // Walk up the parent chain until a top-level class (pid 0 or less) is reached. If
                // a parent id is not in the cached list, the walk stops and the highest class
                // found counts as the root.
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

            // Types with no list below, such as Application, keep false and are denied.
            bool res = false;

            CompanyPermission permissionInfo = PermissionHelper.GetPermissionInfo(PermissionHelper.refValue);

            if (resType == DataType.Book)
            {
                res = permissionInfo.LocalBookClassifyList.Contains(rootClassId);
            }
            if (resType == DataType.Note)
            {

                res = permissionInfo.LocalNoteClassifyList.Contains(rootClassId);
            }
            if (resType == DataType.Image)
            {

                res = permissionInfo.LocalImageClassifyList.Contains(rootClassId);
            }
            if (resType == DataType.Video)
            {

                res = permissionInfo.LocalVideoClassifyList.Contains(rootClassId);

            }
            if (resType == DataType.Music)
            {

                res = permissionInfo.LocalMusicClassifyList.Contains(rootClassId);

            }
            if(resType == DataType.Cartoon)
            {
                res = permissionInfo.LocalCartoonClassifyList.Contains(rootClassId);
            }

            if (!res & isShowTip)
            {
                var tip = "您没有该分类(" + className + ")的权限,详情参考您认证站点的权限策略.";

                Common.ShowTip( tip);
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

            // An empty list counts as allowed. The first denied item stops the loop.
            foreach (var item in resList)
            {

                // Per-item tips are suppressed so that only one tip is shown for the whole list.
                if (!IsCanUseClassify(item, false))
                {
                    isCan = false;
                    break;
                }
            }

            if (!isCan)
            {
                Common.ShowTip("您没有该分类的权限,详情参考您认证站点的权限策略");
            }
            return isCan;
        }

    }
}
