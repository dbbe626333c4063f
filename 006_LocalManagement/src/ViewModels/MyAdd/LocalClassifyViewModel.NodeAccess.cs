/*
 * Static accessors that let callers holding only an untyped object read or change the state of a
 * TreeNode or check drag data. Each one casts its argument and reads or writes a single member or
 * makes one call.
 */
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Views.MyAdd;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 本地分类管理
    /// </summary>
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// A wrong argument type throws InvalidCastException, and a null argument throws
        /// NullReferenceException at the member access.
        /// </summary>
        internal static object GetParentNode(object e)
        {
            return ((TreeNode)e).Parent;
        }

        internal static void SetIsRename(object e, bool value)
        {
            ((TreeNode)e).IsRename = value;
        }

        internal static bool GetIsDefaultNode(object e)
        {
            return ((TreeNode)e).IsDefaultNode;
        }

        internal static object GetNodeName(object e)
        {
            return ((TreeNode)e).Name;
        }

        internal static void SetIsExpanded(object e, bool value)
        {
            ((TreeNode)e).IsExpanded = value;
        }

        internal static void SetIsShow(object e, bool value)
        {
            ((TreeNode)e).IsShow = value;
        }

        /// <summary>
        /// The argument must be a drag-and-drop IDataObject, not a TreeNode. The answer comes
        /// entirely from DragDropHelper.ContainsResToCategory.
        /// </summary>
        internal static bool CanDropToCategory(object e)
        {
            return LocalManagement.Utils.DragDropUtils.DragDropHelper.ContainsResToCategory((IDataObject)e);
        }

        internal static void SetIsSelected(object e, bool value)
        {
            ((TreeNode)e).IsSelected = value;
        }

        /// <summary>
        /// Unlike SetIsSelected, which only assigns the flag, this delegates to SetNodeIsSelect and
        /// passes isExecAction through.
        /// </summary>
        internal static void ApplySelection(object e, bool isExecAction)
        {
            ((TreeNode)e).SetNodeIsSelect(isExecAction);
        }

        internal static bool GetIsFirstFloorNode(object e)
        {
            return ((TreeNode)e).IsFirstFloorNode;
        }
    }
}
