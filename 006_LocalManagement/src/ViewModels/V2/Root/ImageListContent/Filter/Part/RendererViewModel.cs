/*
 * Offers renderer filter choices for one data type, turns the checked choices into the list
 * query's renderer parameter, and triggers a refresh of that data type's image list. The
 * constructor fixes the data type and starts with an empty Items collection, which LoadData then
 * fills from the offline catalogue that GetRendererList returns. SetFilterParams reads the current
 * selection into a ListParamInfo and passes a display string to ExecuteSelect. ResetValue clears
 * every selection and sends an empty string to the same callback. ResListFilter performs the
 * refresh.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    public class RendererViewModel : ScreenEx
    {
        /// <summary>
        /// Set once in the constructor; it decides which renderer catalogue LoadData reads and
        /// which panel ResListFilter refreshes.
        /// </summary>
        private readonly DataType DataType;

        /// <summary>
        /// Backing field for ExecuteSelect; it may stay null, and both callers check for that.
        /// </summary>
        private Action<object, string> executeSelect;
        /// <summary>
        /// 选中切换项后执行的动作
        /// 可选参数：string 类型的渲染器版本号
        /// </summary>
        public Action<object, string> ExecuteSelect
        {
            get { return executeSelect; }
            set { executeSelect = value; }
        }

        RendererNode selectedNode;
        ObservableCollection<RendererNode> items;
        public ObservableCollection<RendererNode> Items { get => items; set => Set(ref items, value); }

        public RendererViewModel(DataType dataType)
        {
            DataType = dataType;
            Items = new ObservableCollection<RendererNode>();
        }

        public override void LoadData()
        {
            foreach (var item in GetRendererList(DataType, false))
            {
                // Appends to whatever Items already holds; nothing is cleared first.
                this.Items.Add(new RendererNode(DataType, item.Id, item.Value)
                {
                    FullName = item.Key,
                    SimpleName = item.SimpleName,
                    IsSystemRenderer = item.IsSystemRenderer
                });
            }
        }

        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string rendererVersion;

            // Only checked nodes that carry an Id count; a checked node whose Id is null is left
            // out of both joined strings.
            var nodes = Items.Where(t => t.IsSelected && t.Id.HasValue).ToHashSet();
            if (nodes.Any())
            {
                // Ids are joined with commas, so checking the entries with ids 1 and 3 gives
                // "1,3".
                paramInfo.RendererVersion = string.Join(",", nodes.Select(t => t.Id));
                // Built from the same nodes as the Ids, but this string goes only to the callback
                // and not into paramInfo.
                rendererVersion = string.Join(",", nodes.Select(t => t.Name));
            }
            else
            {
                // With nothing selected, the renderer parameter is set to null rather than left at
                // its previous value.
                paramInfo.RendererVersion = null;
                rendererVersion = "";
            }

            // Copies the delegate to a local so the null check and the call both use the same
            // delegate.
            var action = ExecuteSelect;
            if (action != null)
            {
                action.Invoke(this, rendererVersion);
            }
        }

        public void ResListFilter(RendererNode clickNode)
        {
            // Kept in a field; none of the code here reads it back.
            this.selectedNode = clickNode;

            // 刷新列表
            var dataTypeContent = GlobalCache.GetDataTypeContentPanel(DataType);
            // The refresh is skipped if either the panel or its image list content is null.
            var refresher = dataTypeContent?.GetImageListContent();
            if (refresher != null)
            {
                refresher.RefreshImageList();
            }

            if (clickNode != null)
            {
                // Behaviour is recorded only for a real click, so passing null refreshes the list
                // without recording anything.
                GlobalCache.RecordUserBehavior(BehaviorUid.Filter4);
            }
        }

        public void ResetValue()
        {
            // Does not touch any ListParamInfo; the query parameter changes only on the next
            // SetFilterParams call.
            CoreUtil.ForEachEx(Items, t => t.IsSelected = false);

            var action = ExecuteSelect;
            if (action != null)
            {
                action.Invoke(this, "");
            }
        }

        /// <summary>
        /// 获取渲染器列表
        /// </summary>
        public static List<RendererTypeInfo> GetRendererList(DataType dataType, bool isOnline)
        {
            List<RendererTypeInfo> ret = new List<RendererTypeInfo>();

            // Each data type has its own numeric ids, from 1 to 19, with no id shared between
            // branches. The isOnline flag changes which entries appear.
            if (dataType == DataType.Tag)
            {
                ret.Add(new RendererTypeInfo(1, "AquilaRenderer@ELTARA", "AquilaRenderer@ELTARA", "渲染器：本机版"));
                ret.Add(new RendererTypeInfo(2, "KablamoRenderer@ELTARA", "KablamoRenderer@ELTARA", "渲染器：手机版"));
                if (!isOnline)
                {
                    ret.Add(new RendererTypeInfo(3, "OthersRenderer", "OthersRenderer", "渲染器：链接茶馆爬虫"));
                }
            }
            else if (dataType == DataType.Author)
            {
                // For Author, online mode swaps entry 4 for entries 16 and 17 and drops entry 6.
                // The online result is 16, 17, 5 and the offline result is 4, 5, 6.
                if (isOnline)
                {
                    ret.Add(new RendererTypeInfo(16, "AuthorDirectRenderer@ELTARA", "AuthorDirectRenderer@ELTARA", "PC版渲染器：畅打原创作者在线搜索时使用"));
                    ret.Add(new RendererTypeInfo(17, "AuthorKManhuaRenderer@ELTARA", "AuthorKManhuaRenderer@ELTARA", "手机版渲染器：畅打原创作者在线搜索时使用"));
                }
                else
                {
                    ret.Add(new RendererTypeInfo(4, "AquilaRenderer@ELTARA", "AquilaRenderer@ELTARA", "渲染器：本机版"));
                }
                ret.Add(new RendererTypeInfo(5, "KablamoRenderer@ELTARA", "KablamoRenderer@ELTARA", "渲染器：手机版"));
                if (!isOnline)
                {
                    ret.Add(new RendererTypeInfo(6, "OthersRenderer", "OthersRenderer", "渲染器：链接茶馆爬虫"));
                }
            }
            else if (dataType == DataType.Painter)
            {
                ret.Add(new RendererTypeInfo(7, "AquilaRenderer@ELTARA", "AquilaRenderer@ELTARA", "渲染器：本机版"));
                ret.Add(new RendererTypeInfo(8, "KablamoRenderer@ELTARA", "KablamoRenderer@ELTARA", "渲染器：手机版"));
                if (!isOnline)
                {
                    ret.Add(new RendererTypeInfo(9, "OthersRenderer", "OthersRenderer", "渲染器：链接茶馆爬虫"));
                }
            }
            else if (dataType == DataType.Painting)
            {
                ret.Add(new RendererTypeInfo(10, "AquilaRenderer@ELTARA", "AquilaRenderer@ELTARA", "渲染器：本机版"));
                ret.Add(new RendererTypeInfo(11, "DanmagaRenderer", "DanmagaRenderer", "同人志渲染器"));
                // For Painting, both modes keep entries 10 and 11. Online mode adds entry 18 and
                // offline mode adds entry 12.
                if (isOnline)
                {
                    ret.Add(new RendererTypeInfo(18, "DanmagaDirectRenderer@ELTARA", "DanmagaDirectRenderer@ELTARA", "渲染器：畅打原创同人志"));
                }
                else
                {
                    ret.Add(new RendererTypeInfo(12, "OthersRenderer", "OthersRenderer", "渲染器：链接茶馆爬虫"));
                }
            }
            else if (dataType == DataType.Comic)
            {
                // For Comic, online mode returns only entry 19, while offline mode returns entries
                // 13, 14 and 15.
                if (isOnline)
                {
                    ret.Add(new RendererTypeInfo(19, "AuthorKManhuaRenderer@ELTARA", "AuthorKManhuaRenderer@ELTARA", "手机版渲染器：畅打原创作者在线搜索时使用"));
                }
                else
                {
                    ret.Add(new RendererTypeInfo(13, "AquilaRenderer@ELTARA", "AquilaRenderer@ELTARA", "渲染器：本机版"));
                    ret.Add(new RendererTypeInfo(14, "KablamoRenderer@ELTARA", "KablamoRenderer@ELTARA", "渲染器：手机版"));
                    ret.Add(new RendererTypeInfo(15, "OthersRenderer", "OthersRenderer", "渲染器：链接茶馆爬虫"));
                }
            }

            // Data types with no branch above get an empty list, so LoadData adds no items for
            // them.
            return ret;
        }
    }
}
