/*
 * Handles two actions on the detail screen for the current resource ResInfo: a press on its image
 * and a click on its classify tag. A double press opens a BigPictureView of the selected image,
 * and a single press hands the resource to ResDragDropUtil. The tag click opens a classify picker
 * and, on a confirmed choice, moves one unit of count from the old tree node to the new one, then
 * stores the new class id and rebuilds the tree and summary.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using System.Windows.Input;
using System.Threading.Tasks;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using LocalManagement.Views.MyAdd.Windows;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        public async void OnMouseDownImage(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture5);

                // The view is created only after a 200 ms wait, by which point the handler has
                // already returned to its caller.
                await Task.Delay(200);
                new BigPictureView(ResInfo, SelImageItem).Show();
            }
            else
            {
                if (ResInfo != null)
                {
                    ResDragDropUtil.OnMouseDownImage(sender, ResInfo);
                }
            }
        }

        public async void ClassifyTagClick()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo3);

            if (ResInfo != null)
            {
                var dataList = new List<ThingInfo>();
                dataList.Add(ResInfo);
                var ret = await SelectMyAddClassifyViewModel.OpenClassifyView(dataList, ResInfo.DataType);
                if (ret.Item1)
                {
                    // The old id must be read before class_id is overwritten further down, or the
                    // decrement would land on the new node.
                    var oldId = GetPullResApiInfo().class_id;
                    var id = Convert.ToInt32(ret.Item2.Id);
                    // The cast throws if the panel is some other type, because the null checks
                    // cover only a missing panel or classify content.
                    var selClassifyViewModel = ((LocalManagement.Models.V2.DataTypeContent)GlobalCache.GetDataTypeContentPanel(ResInfo.DataType))?.ClassifyContent?.MyAddClassifyViewModel;
                    if (selClassifyViewModel != null)
                    {
                        var oldNode = await selClassifyViewModel.GetTreeNodeById(oldId);
                        // The Count > 0 check keeps the count from going negative. Picking the
                        // current class again decrements and then increments the same node, so its
                        // count stays the same.
                        if (oldNode != null && oldNode.Count > 0)
                        {
                            oldNode.Count = oldNode.Count - 1;
                        }
                        var node = await selClassifyViewModel.GetTreeNodeById(id);
                        if (node != null)
                        {
                            var t = node.Count;
                            node.Count = t + 1;
                        }
                    }
                    GetPullResApiInfo().class_id = id;
                    SelClassify = ret.Item2;
                    RebuildClassifyTree();
                    BuildResInfoSummary();
                }
            }
        }
    }
}
