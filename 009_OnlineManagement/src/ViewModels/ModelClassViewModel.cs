using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static PelneZa.CoreUtil;
using System.Windows.Media.Animation;

using WpfAnimatedGif;
using Microsoft.Win32;

namespace OnlineManagement.ViewModels
{
    /// <summary>
    /// 分类和模型的类型切换逻辑
    /// </summary>
    public class ModelClassViewModel : Screen
    {
        private DataType dt;

        private bool isShouLine;
        private ChildListItem selectItem2;
        private IObservableCollection<ChildListItem> classTree;
        /// <summary>
        /// 是否显示popup
        /// </summary>
        private bool isopen;

        private ChildListItem selectItem;
        private string classTxtInfo;
        private double width = 135;

        public ModelClassViewModel(DataType _type)
        {
            dt = _type;
            // These two types use the narrow panel and show the line. All other types use the wide
            // panel with the line hidden.
            if (dt == DataType.ClassModel || dt == DataType.ClassCar)
            {
                Width = 135;
                IsShowLine = true;
            }
            else
            {
                Width = 365;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public bool IsShowLine
        {
            get => isShouLine; set
            {
                Set(ref isShouLine, value);
            }
        }
        /// <summary>
        /// 下载Json
        /// </summary>
        /// <returns></returns>
        public async Task InitData()
        {
            // The tree is loaded once. Later popups reuse it, but an empty or failed load is
            // retried on the next open.
            if (ClassTree != null && ClassTree.Count > 0)
                return;

            // The download runs on a worker thread so the popup can show before the data arrives.
            List<Category> ca = await Task.Run(ClassTreeJson);
            if (ca != null)
            {
                ClassTree = new BindableCollection<ChildListItem>(GetChildOrder(dt, ca));
            }
        }

        /// <summary>
        /// 选择对应的popup框
        /// </summary>
        public void ShowPopup()
        {
            IsOpen = true;
            // 需要下载json文件 
            InitData();
        }

        /// <summary>
        ///  鼠标的移动位置
        /// </summary>
        /// <param name="node"></param>
        public void MouseMove(ChildListItem node, int first = 1)
        {
            // A value of 1 sets the hovered node and clears the chosen one. A value of 2 marks the
            // node as checked and chooses it. Any other value only marks the node.
            if (first == 1)
            {
                SelectItem = node;
                SelectItem2 = null;
            }
            else if (first == 2)
            {
                setIsChecked(node, true);
                SelectItem2 = node;
            }
            else
            {
                setIsChecked(node, true);
            }
        }

        /// <summary>
        /// Marks a node of the tree as checked or not.
        /// </summary>
        private void setIsChecked(ChildListItem node, bool isChecked)
        {
            node.IsSelected = isChecked;
        }

        /// <summary>
        ///  选择分类树
        /// </summary>
        public ChildListItem SelectItem2
        {
            get => selectItem2; set
            {
                Set(ref selectItem2, value);
            }
        }

        /// <summary>
        /// 得到分类树
        /// </summary>
        /// <returns></returns>
        private List<Category> ClassTreeJson()
        {
            // 这里访问Json
            var list = LykApi.GetDownloadApi().GetClassifyList(
              (int)dt);
            // The answer is flat (one category per key/label): it is handed on as the tab's root,
            // its categories the root's children. No answer (no server) stays null for InitData.
            return list == null ? null : new List<Category> { new Category { CategoryType = (int)dt, ChildList = list.Select(c => new ChildListItem { ClassId = c.ClassId, Name = c.Name }).ToList() } };
        }

        /// <summary>
        ///  静态方法 得到自定义tree
        /// </summary>
        private static List<ChildListItem> GetChildOrder(DataType e, List<Category> o)
        {
            // Of the downloaded categories, only the first whose CategoryType equals the numeric
            // value of the DataType is used. If none matches, null is returned and the caller
            // leaves ClassTree unchanged.
            var entity = o?.FirstOrDefault(t => t.CategoryType == (int)e);
            if (entity is null)
                return null;
            var stack = new Stack<ChildListItem>();
            // Only the root's direct children are pushed, and the root itself is never set as a
            // parent, so top-level nodes keep a null Parent.
            entity.ChildList.ForEachEx(t => stack.Push(t));//先插入根节点
            while (stack.Any())
            {
                var item = stack.Pop();
                if (item.ChildList != null)
                {
                    foreach (var ci in item.ChildList)
                    {
                        stack.Push(ci);
                        // Each child is linked to its parent before its own children are visited.
                        // Walking Parent upward from any node therefore reaches a top-level
                        // node.
                        ci.Parent = item; // 给父亲节点赋值
                    }
                }
            }
            // This is the same list the caller binds to, so the inserted entry changes the
            // downloaded tree in place. The traversal above has already run, so the new entry gets
            // no parent link.
            var list = entity.ChildList;
            //Insert  自定义列表的第一项添加
            ChildListItem c = new ChildListItem();
            c.Name = "所有";
            list.Insert(0, c);
            return entity.ChildList;
        }

        /// <summary>
        /// 得到绑定的数据源
        /// </summary>
        public IObservableCollection<ChildListItem> ClassTree
        {
            get => classTree; set
            {
                Set(ref classTree, value);
            }
        }

        public bool IsOpen { get => isopen; set => Set(ref isopen, value); }

        /// <summary>
        ///  选择分类树
        /// </summary>
        public ChildListItem SelectItem { get => selectItem; set => Set(ref selectItem, value); }

        /// <summary>
        /// 绑定的字段
        /// </summary>

        public string ClassTxtInfo { get => classTxtInfo; set => Set(ref classTxtInfo, value); }

        /// <summary>
        ///  存储展开的坐标
        /// </summary>
        public double Width { get => width; set => Set(ref width, value); }
    }
}
