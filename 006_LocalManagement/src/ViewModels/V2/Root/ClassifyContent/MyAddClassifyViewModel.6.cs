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
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
   public partial class MyAddClassifyViewModel : ScreenEx
   {

         private async Task OnActivateAsync()
    {
      // Loading only when Items is empty keeps reactivation from reloading the tree.
      if (!Items.Any())
         await LoadViewDataAsync();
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
          if (list == null || list.Count == 0)
          {
              // With no tips returned, every resource in resInfos is deleted.
              foreach (var res in resInfos)
              {
                  await MyAddApi.GetMyAddApi().DeleteResForClassifyAsync(res.Id);
              }
          }
          else
          {
              foreach (var res in resInfos)
              {
                  // Resources whose Url matches a returned tip are kept; only unmatched ones are
                  // deleted from the category.
                  var tmp = list.FirstOrDefault(t => t.Url == res.Url);
                  if (tmp == null)
                  {
                      await MyAddApi.GetMyAddApi().DeleteResForClassifyAsync(res.Id);
                  }
              }
          }
          classifyNode.Count = 0;
      }
    }
}
