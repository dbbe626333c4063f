using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 资源右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Each helper takes its argument as object and casts it directly, like the classify
        /// view's helpers, so a wrong type throws InvalidCastException.
        /// </summary>
        internal static bool GetShowMessage(object e)
        {
            return ((ThingInfo)e).IsShowMessage;
        }

        internal static bool GetHasSourceFile(object e)
        {
            return ((ThingInfo)e).IsHaveSourceFile;
        }

        internal static bool GetIsRelated(object e)
        {
            return ((ThingInfo)e).IsRelated;
        }

        internal static bool GetIsOnline(object e)
        {
            return ((ThingInfo)e).IsOnline;
        }

        internal static object GetResPath(object e)
        {
            return ((ThingInfo)e).ResPath;
        }

        internal static object GetResDetailInfo(object e)
        {
            return ((ThingInfo)e).ResDetailInfo;
        }

        internal static void UpdateLocalResStructType(object e)
        {
            ((ThingInfo)e).UpdateLocalResStructType();
        }

        internal static int GetRendererPathCount(object e)
        {
            return ((List<RendererPath>)e).Count;
        }

        internal static object GetLocalResBaseId(object e)
        {
            return ((LocalRes)e).Id;
        }

        internal static object GetCompressExt2(object e)
        {
            return ((RendererPath)e).GetCompressExt();
        }

        internal static StructType GetStructType(object e)
        {
            return ((RendererPath)e).StructType;
        }

        internal static void SetStructType(object e, StructType value)
        {
            ((RendererPath)e).StructType = value;
        }

        internal static int GetNumber(object e)
        {
            return ((RendererPath)e).Number;
        }

        internal static void SetMaxVersions(object e, string value)
        {
            ((RendererPath)e).MaxVersions = value;
        }

        internal static void SetCompressExt(object e, string value)
        {
            ((RendererPath)e).CompressExt = value;
        }

        internal static object GetSimpleName(object e)
        {
            return ((RendererTypeInfo)e).SimpleName;
        }

        internal static void SetIsSelected(object e, bool value)
        {
            ((CommonModel)e).IsSelected = value;
        }

        internal static void SetData(object e, object value)
        {
            ((CommonModel)e).Data = value;
        }

        internal static void SetExtraData(object e, object value)
        {
            ((CommonModel)e).ExtraData = value;
        }

        /// <summary>
        /// 更新渲染器结构类型并保存
        /// </summary>
        private Task UpdateRendererValueAsync(string title, RendererPath rendererPath, StructType structType)
        {
            // The save shows its own message when it fails and restores the previous list.
            rendererPath.StructType = structType;
            ResInfo.UpdateLocalResStructTypeToLocalDb();
            return Task.CompletedTask;
        }
    }
}
