/*
 * Deletes the selected category, but only after it passes the default-node, permission and
 * empty-count checks and the server confirms the delete; it then detaches the node from its
 * parent's children or from the root Items. Also moves resources into a category, pushing each one
 * to the cloud before saving it to the local database.
 */
using System.Collections.Generic;
using PelneZa;
using PelneZa.Controls;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 本地资源分类视图模型
    /// </summary>
    public partial class LocalClassifyViewModel : ScreenEx
    {
        #region 右侧工具菜单

        /// <summary>
        /// 删除分类
        /// </summary>
        public async void DeleteClassify()
        {
            var node = GetSelectedNodeOrWarn();
            if (node == null)
                return;

            // Default nodes are refused before the permission check runs.
            if (node.IsDefaultNode)
            {
                ShowMessage($"{node.Name}为默认分类,不能删除");
                return;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
                return;

            // A category that still holds resources is not deleted; only an empty one reaches the
            // server call.
            var count = node.Count;
            if (count > 0)
                ShowMessage($"指定的分类({node.Name})还有资源,不能删除");
            else
            {
                var myAddApi = MyAddApi.GetMyAddApi();
                var state = await myAddApi.DeleteClassifyAsync(node.GetId());
                if (!state)
                {
                    ShowMessage("删除分类失败");
                    return;
                }

                if (node.IsSelected)
                    node.IsSelected = false;

                if (node.Parent != null)
                    node.Parent.Children.Remove(node);
                else
                    Items.Remove(node);
            }
        }

        /// <summary>
        /// 将资源移动到指定分类下
        /// </summary>
        public async void MoveResToClassify(List<ThingInfo> resInfos, TreeNode classifyNode)
        {
            foreach (var res in resInfos)
            {
                // Kept so that a failed cloud push leaves the resource in its old category.
                var oldClassifyId = res.ResDetailInfo.ResClassifyId;
                res.ResDetailInfo.ResClassifyId = classifyNode.GetId();

                // The new id is set before the push so that the push carries it; the local
                // database is written only when the push succeeds.
                if (await SyncResUtil.PushResBaseInfoToCloud(res))
                {
                    res.UpdateResInfo();
                    await MyAddDbUtil.ModifyRes(new[] { res });
                }
                else
                    res.ResDetailInfo.ResClassifyId = oldClassifyId;
            }
        }

        #endregion
    }
}
