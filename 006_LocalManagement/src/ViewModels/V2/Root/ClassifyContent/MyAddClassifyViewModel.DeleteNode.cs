/*
 * Deletes classification nodes and the resources under a classification, changing local state only
 * after the server confirms. DeleteNode removes a node from the tree only when the delete call
 * succeeds, and DeleteTipsInClassify matches a node's resources against the server's tips for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Slideshow;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
   public partial class MyAddClassifyViewModel : ScreenEx
   {

         /// <summary>
         /// Loads view data only while Items is still empty, so later activations keep the existing
         /// tree.
         /// </summary>
         private async Task OnActivateAsync()
    {
      if (!Items.Any())
         await LoadViewDataAsync();
    }

    private async void DeleteNode()
    {
      if (!TryGetSelectedNode(out var selectedNode)) return;
      // Default nodes are refused with a warning before any permission check or server call.
      if (selectedNode.IsDefaultNode)
      {
        AppMessageBox.Warning(this, $@"{selectedNode.Name}为默认分类，不能删除！");
        return;
      }

      if (!PermissionUtil.IsCanOperate(DataType, OperateType.删除, true))
      {
        return;
      }

      // A node that still holds content is refused, so only empty classifications reach the
      // server.
      if (selectedNode.Count > 0)
      {
        AppMessageBox.Warning(this, $@"删除失败，【{selectedNode.Name}】的内容数量未清空！");
        return;
      }

      // A false result leaves the tree untouched and shows a warning instead.
      if (await MyAddApi.GetMyAddApi().DeleteClassifyAsync(Convert.ToInt32(selectedNode.Id)))
      {
        if (selectedNode.IsSelected)
          selectedNode.IsSelected = false;
        // Child nodes sit in their parent's Children and top-level nodes in Items, so removal must
        // target the matching collection.
        if (selectedNode.Parent != null)
        {
          //删除树项
          selectedNode.Parent.Children.Remove(selectedNode);
        }
        else
        {
          Items.Remove(selectedNode);
        }
      }
      else
      {
        AppMessageBox.Warning(this, @"删除分类失败,请检查网络或联系管理员！");
      }
    }

         /// <summary>
      /// 删除分类下的图片
      /// </summary>
      /// <param name="resInfos"></param>
      /// <param name="classifyNode"></param>
      private async void DeleteTipsInClassify(List<ThingInfo> resInfos, TreeNode classifyNode)
      {
          var list = await LooklookApi.GetLookLookApi().GetTipsForClassifyAsync(new ClassifyRequestModel() { ClassifyId = classifyNode.Id });
          classifyNode.TipItems.Clear();
          // With no tips returned, every resource is deleted; otherwise only resources whose Url
          // matches no tip.
          if (list == null || list.Count == 0)
          {
              foreach (var res in resInfos)
              {
                  await MyAddApi.GetMyAddApi().DeleteResForClassifyAsync(res.Id);
              }
          }
          else
          {
              foreach (var res in resInfos)
              {
                  var tmp = list.FirstOrDefault(t => t.Url == res.Url);
                  if (tmp == null)
                  {
                      await MyAddApi.GetMyAddApi().DeleteResForClassifyAsync(res.Id);
                  }
              }
          }
          // Count becomes the number of resources whose Url matches a tip, e.g. three resources
          // with one match gives 1.
          classifyNode.Count = list == null || list.Count == 0 ? 0 : resInfos.Where(r => list.Any(t => t.Url == r.Url)).Count();
      }
    }
}
