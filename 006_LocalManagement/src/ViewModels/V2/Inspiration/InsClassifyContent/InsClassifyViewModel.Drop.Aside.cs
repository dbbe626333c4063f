using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using LocalManagement.Views.V2.Inspiration;
using LocalManagement.Views.V2.Inspiration.InsClassifyContent;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        #region 移动目录节点（灵感）

        /// <summary>
        /// 将一个节点移动到另一个节点的内部（成为另一个节点的子节点）
        /// </summary>
        /// <param name="dragNode"></param>
        /// <param name="dropNode"></param>
        private async void DropNodeAsync(InspirationNode dragNode, InspirationNode dropNode)
        {
            int oldSort = -1;
            var waterWall = Application.Current.Dispatcher.Invoke(Utils.UtilsFunc.GetContentDisplayPanel);
            // The panel is looked up on the UI thread. The tree changes run inside
            // WaitUntilPendingClear, so the code after the await runs only once that call
            // completes.
            await waterWall.WaitUntilPendingClear(() =>
            {
                oldSort = dragNode.Sort;
                BaseDataService.Instance.ModifyNode(dragNode, Node_Update.Move, dropNode, true); //Sort

                // The highest sort among the drop node's children, or 0 when it has none; the
                // moved node takes this value plus one.
                int index = dropNode.NodeData.Children.Count > 0 ? dropNode.NodeData.Children.Max(n => n.Sort) : 0;

                dragNode.NodeData.ParentId = dropNode.Id;
                dragNode.NodeData.Parent = dropNode.NodeData;

                dragNode.PreviousNode = dropNode;

                if (Parameter.IsMovingFiles)
                {
                    // The new sort is packed after the comma with 100 subtracted, and the worker
                    // adds 100 back. If the largest child sort is 7, the entry reads "Id,-92" and
                    // parses back to 8, one past the last child.
                    KeyValuePair<object, string> keyValuePair = new KeyValuePair<object, string>(dragNode, $"{dragNode.Id},{index + 1 - 100}");
                    GlobalStaticObject.MoveNodeCache.Add(keyValuePair);
                }
                else
                {
                    // Only one worker thread runs at a time. While the flag is set, later moves
                    // are only queued, and the running worker picks them up.
                    Parameter.IsMovingFiles = true;
                    KeyValuePair<object, string> keyValuePair = new KeyValuePair<object, string>(dragNode, $"{dragNode.Id},{index + 1 - 100}");
                    GlobalStaticObject.MoveNodeCache.Add(keyValuePair);
                    System.Threading.Thread th = new System.Threading.Thread(() =>
                    {
                        //灵感分类较多时执行速度较慢，此处使用线程解决该问题
                        while (GlobalStaticObject.MoveNodeCache.Count > 0)
                        {
                            // Entries are handled one at a time, oldest first, with a 500 ms pause
                            // before each one. The flag is cleared only when the queue is empty.
                            System.Threading.Thread.Sleep(500);
                            var obj = GlobalStaticObject.MoveNodeCache.First();
                            var node = (InspirationNode)obj.Key;
                            // Takes the text after the first comma and adds back the 100
                            // subtracted when the entry was queued. Each entry's node is moved
                            // under its own drop target, kept as its PreviousNode when queued.
                            node.Sort = int.Parse(obj.Value.Substring(obj.Value.IndexOf(',') + 1)) + 100;
                            BaseDataService.Instance.ModifyNode(node, Node_Update.Move, node.PreviousNode); //Sort

                            GlobalStaticObject.MoveNodeCache.Remove(obj);
                        }
                        Parameter.IsMovingFiles = false;
                    });
                    th.Start();
                }
            });

            //记录用户行为
            var dragNodeBehavior = new BehaviorUid(oldSort, dragNode.NodeData.Parent.Id == dropNode.NodeData.Id ? OperateType.Sort : OperateType.CreateItem);
            var dropNodeBehavior = new BehaviorUid(dropNode.NodeData.Id, OperateType.CreateItem);
            GlobalCache.RecordUserBehavior(dragNodeBehavior);
            GlobalCache.RecordUserBehavior(dropNodeBehavior);

            // Runs after the awaited work, so parent counts reflect the new parent.
            dragNode.UpdateParentSelfCount();
        }

        /// <summary>
        /// 将一个节点移动到另一个节点同级
        /// </summary>
        /// <param name="dragNode"></param>
        /// <param name="dropNode"></param>
        private async void PlaceNodeAsync(InspirationNode dragNode, InspirationNode dropNode)
        {
            var waterWall = Application.Current.Dispatcher.Invoke(Utils.UtilsFunc.GetContentDisplayPanel);
            await waterWall.WaitUntilPendingClear(() =>
            {
                //如果目标对象是一级目录，那么当前移动对象也变为一级
                if (dropNode.IsFirstFloorNode)
                {
                    dragNode.IsFirstFloorNode = true;
                }
                else
                {
                    int oldIndex = dragNode.Sort;
                    var dropParentNode = (InspirationNode)dropNode.Parent;

                    // Stays -1 when fewer than two siblings are at or after the drop node.
                    int index = -1;

                    // These are the siblings at or after the drop node, without the dragged node,
                    // in sort order.
                    var tempList = dropParentNode.NodeData.Children.Where(n => n.Sort >= dropNode.Sort && n.Id != dragNode.Id).OrderBy(n => n.Sort).ToList();

                    //检查排序
                    if (tempList.Count > 1)
                    {
                        // True when each following sort is at most one above the previous one, so
                        // there is no gap. The whole run is then shifted up by one and saved,
                        // which frees a slot.
                        if (tempList.Where(n => n != dragNode.NodeData).Select(n => (int)n.Sort)
                                    .Zip(tempList.Where(n => n != dragNode.NodeData).Select(n => (int)n.Sort).Skip(1), (a, b) => (b - a) <= 1)
                                    .All(c => c))
                        {
                            foreach (var p in tempList)
                            {
                                p.Sort += 1;
                                this.UpdateNodeSortToDb(p);
                            }

                            index = dropNode.Sort;

                        }
                        else
                        {
                            // A gap exists, so the node takes one more than the largest sort below
                            // the drop node. With sorts 1 and 2 below, it gets 3; with none below,
                            // DefaultIfEmpty gives 0 + 1 = 1.
                            index = dropParentNode.NodeData.Children.Where(n => n.Sort < dropNode.Sort).Select(n => (int)n.Sort).DefaultIfEmpty(0).Max() + 1;
                        }
                    }

                    dragNode.NodeData.ParentId = dropNode.NodeData.ParentId;
                    dragNode.NodeData.Parent = dropNode.NodeData.Parent;
                    dragNode.PreviousNode = dropNode;

                    //用户行为记录
                    var dragNodeBehavior = new BehaviorUid(oldIndex, OperateType.CreateItem);
                    // Transfer when the sort is unchanged, Sort otherwise. It is queued with the
                    // entry, and the worker passes each entry's own type to ModifyNode.
                    OperateType operateType = oldIndex == index ? OperateType.Transfer : OperateType.Sort;

                    GlobalCache.RecordUserBehavior(dragNodeBehavior);

                    //移动的时候如果父级不相同
                    if (((InspirationNode)dragNode.Parent).Id != ((InspirationNode)dropNode.Parent).Id)
                    {
                        dragNode.Sort = index;
                        BaseDataService.Instance.ModifyNode(dragNode, Node_Update.Move); //Sort ParentId
                    }

                    // Uses the same "Id,sort-100" packing as DropNodeAsync, but with the index
                    // itself rather than index + 1, and this move's operation type after the Id.
                    KeyValuePair<object, string> keyValuePair = new KeyValuePair<object, string>(dragNode, $"{dragNode.Id}:{(int)operateType},{index - 100}");

                    if (Parameter.IsMovingFiles)
                    {
                        GlobalStaticObject.MoveNodeCache.Add(keyValuePair);
                    }
                    else
                    {
                        Parameter.IsMovingFiles = true;
                        GlobalStaticObject.MoveNodeCache.Add(keyValuePair);
                        System.Threading.Thread th = new System.Threading.Thread(() =>
                        {
                            //灵感分类较多时执行速度较慢，此处使用线程解决该问题
                            while (GlobalStaticObject.MoveNodeCache.Count > 0)
                            {
                                System.Threading.Thread.Sleep(500);
                                var obj = GlobalStaticObject.MoveNodeCache.First();
                                //更新当前处理分类的排序值
                                ((InspirationNode)obj.Key).Sort = int.Parse(obj.Value.Substring(obj.Value.IndexOf(',') + 1)) + 100;
                                BaseDataService.Instance.ModifyNode(obj.Key, Node_Update.Sort, operateType: (OperateType)int.Parse(obj.Value.Split(':', ',')[1])); //Sort

                                GlobalStaticObject.MoveNodeCache.Remove(obj);
                            }
                            Parameter.IsMovingFiles = false;
                            //当完成拖拽节点后
                            //对首个子节点进行选中操作
                            dragNode.FirstChildNode?.SetNodeIsSelect(true, false);
                        });
                        th.Start();
                    }
                }
            });
            dragNode.UpdateParentSelfCount();
        }


        /// <summary>
        /// 移动灵感
        /// </summary>
        public void MoveClassify()
        {
            InspirationNode dropNode;
            switch (TargetInsertPosition)
            {
                case InsertionPosition.AboveItem:
                    //向上插入
                    dropNode = (InspirationNode)DropTarget;
                    if (dropNode.IsFirstFloorNode)
                    {
                        dropNode.PreviousNode.IsFirstFloorNode = true;
                        dropNode.IsFirstFloorNode = false;
                        return;
                    }

                    InspirationNode target = dropNode.PreviousNode ?? (InspirationNode)dropNode.Parent;

                    if (target.IsFirstFloorNode && DropTarget == target.FirstChildNode)
                    {
                        target.IsFirstFloorNode = false;
                    }

                    dropNode.PreviousNode = target.PreviousNode;

                    target.PreviousNode = dropNode;



                    break;
                case LocalManagement.Utils.DragDropUtils.Enums.InsertionPosition.UnderItem:
                    //向下插入
                    break;
                case LocalManagement.Utils.DragDropUtils.Enums.InsertionPosition.IntoItem:
                    //插入为子项目
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
