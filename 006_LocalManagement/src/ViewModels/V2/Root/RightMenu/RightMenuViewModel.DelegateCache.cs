/*
 * Holds small helper objects whose methods are used as callbacks and predicates by the right-hand
 * menu panel. DelegateCache's instance methods forward to static helpers that take object and cast
 * it to ThingInfo, PathInfo, CommonModel or LocalResImg before reading a member, so a wrongly
 * typed argument throws InvalidCastException. Each other nested class keeps the values its
 * callback needs in public fields, which the creator must fill before the callback runs.
 * ContinuationState reaches the owning view model through Parent.ModelScope.Owner, so that chain
 * has to be wired first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using System.Net.Http;

using Newtonsoft.Json;

using Caliburn.Micro;

using LocalManagement.Models;

using ResTypeDefineModel = PelneZa.Models.ResTypeDefineModel;
using PelneZa;
using System.Windows.Controls;
using PelneZa.Models;
using System.Web;
using DownloadManagement;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右侧菜单面板
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Passes the path to FileOpenService.EaNHcWW6x with the first flag false and
            /// FileOpenService.dV8qq96Kmi; OpenPathSafely makes exactly the same call.
            /// </summary>
            internal void OpenPath2(string t)
            {
                FileOpenService.EaNHcWW6x(t, false, true, FileOpenService.dV8qq96Kmi);
            }

            /// <summary>
            /// Same call with the first flag true and FileOpenService.alxqAlTNPs, matching what
            /// ContinuationState does with FirstPath; OpenFolder2 is identical.
            /// </summary>
            internal void OpenFolder(string t)
            {
                FileOpenService.EaNHcWW6x(t, true, true, FileOpenService.alxqAlTNPs);
            }

            /// <summary>
            /// Stores the raw path together with the value PathHelper.EaNHcWW6x derives from it, so
            /// the PathInfo carries both.
            /// </summary>
            internal PathInfo CreatePathInfo2(string t)
            {
                return new PathInfo(t, PathHelper.EaNHcWW6x(t, PathHelper.mZ8lG4jbvA));
            }

            internal string GetMaxVersion(PathInfo t)
            {
                return t.MaxVersion;
            }

            internal void OpenPathSafely(string t)
            {
                FileOpenService.EaNHcWW6x(t, false, true, FileOpenService.dV8qq96Kmi);
            }

            internal void OpenFolder2(string t)
            {
                FileOpenService.EaNHcWW6x(t, true, true, FileOpenService.alxqAlTNPs);
            }

            /// <summary>
            /// Negation of IsOnline: a ThingInfo whose IsOnline is false yields true here.
            /// </summary>
            internal bool IsOffline(ThingInfo t)
            {
                return !t.IsOnline;
            }

            internal bool HasLocalSourceFile(ThingInfo t)
            {
                return HasLocalSourceFileObj(t);
            }

            /// <summary>
            /// Only an IsCover value of exactly 1 counts as the cover; 0, 2 or any other value
            /// gives false.
            /// </summary>
            internal bool IsCoverImage(LocalResImg t)
            {
                return GetCoverFlag(t) == 1;
            }

            internal ImageInfo CreateImageInfo(string t)
            {
                return new ImageInfo(t);
            }

            internal bool IsThingOnline(ThingInfo t)
            {
                return IsThingOnlineObj(t);
            }

            /// <summary>
            /// The cast throws InvalidCastException if GetOnlineResDto returns a non-null object
            /// that is not a ResDto; a null result passes through as null.
            /// </summary>
            internal ResDto GetOnlineResDto3(ThingInfo t)
            {
                return (ResDto)GetOnlineResDtoObj(t);
            }

            internal bool IsOnlineForDownload(ThingInfo t)
            {
                return IsThingOnlineObj(t);
            }

            internal bool CannotDownloadOnlineRes(ThingInfo t)
            {
                return IsOnlineResCannotDownObj(t);
            }

            /// <summary>
            /// Reads IsOnline directly and so agrees with IsThingOnline, IsOnlineForDownload,
            /// IsOnlineItem and IsOnlineAccessible, which reach the same property through the
            /// casting helper.
            /// </summary>
            internal bool IsOnlineStatus(ThingInfo t)
            {
                return t.IsOnline;
            }

            internal bool IsOnlineItem(ThingInfo t)
            {
                return IsThingOnlineObj(t);
            }

            internal bool IsOnlineReachable(ThingInfo t)
            {
                return t.IsOnline;
            }

            internal bool IsOnlineAccessible(ThingInfo t)
            {
                return IsThingOnlineObj(t);
            }

            internal bool IsOnlineFlag(ThingInfo t)
            {
                return t.IsOnline;
            }

            /// <summary>
            /// Writes 0 into Status through the object-typed SetStatus.
            /// </summary>
            internal void ResetStatus(ThingInfo t)
            {
                SetStatus(t, 0);
            }

            /// <summary>
            /// A null argument gets through the reference cast but then throws
            /// NullReferenceException at the member access; the same holds for every static helper
            /// below.
            /// </summary>
            internal static bool IsThingSelected(object e)
            {
                return ((ThingInfo)e).IsSelected;
            }

            internal static object GetCommonData(object e)
            {
                return ((CommonModel)e).Data;
            }

            internal static object GetPathMaxVersion(object e)
            {
                return ((PathInfo)e).MaxVersion;
            }

            internal static bool IsThingOnlineObj(object e)
            {
                return ((ThingInfo)e).IsOnline;
            }

            internal static object GetThingAliasId(object e)
            {
                return ((ThingInfo)e).JalvoDorIdAlias;
            }

            internal static int GetCoverFlag(object e)
            {
                return ((LocalResImg)e).IsCover;
            }

            internal static bool IsLikeOnlineRes(object e)
            {
                return ((ThingInfo)e).IsLikeOnlineRes;
            }

            internal static bool HasLocalSourceFileObj(object e)
            {
                return ((ThingInfo)e).IsLocalResAndHaveSourceFile();
            }

            internal static object GetOnlineResDtoObj(object e)
            {
                return ((ThingInfo)e).GetOnlineResDto();
            }

            internal static bool IsOnlineResCannotDownObj(object e)
            {
                return ((ThingInfo)e).IsOnlineResCannotDown;
            }

            internal static void SetStatus(object e, int value)
            {
                ((ThingInfo)e).Status = value;
            }
        }

        /// <summary>
        /// ExpectedNumber must be set before MatchesNumber is handed out as a predicate, since it
        /// is read on every call.
        /// </summary>
        private sealed class RendererNumberMatcher
        {
            public int ExpectedNumber;

            internal bool MatchesNumber(RendererPath t)
            {
                return t.Number == ExpectedNumber;
            }
        }

        private sealed class RendererLookupState
        {
            public RendererPath Path;

            internal bool MatchesRendererType(RendererTypeInfo t)
            {
                // Copied into a local because IntFormatter.EaNHcWW6x takes its argument by ref,
                // and a property cannot be passed by ref.
                int typeId = t.Id;
                // The match is whatever SingletonHolder40.EaNHcWW6x returns for the formatted id
                // and Path.RendererId; Path must be set or this throws.
                return SingletonHolder40.EaNHcWW6x(IntFormatter.EaNHcWW6x(ref typeId, IntFormatter.c7dTSK3UE), Path.RendererId, SingletonHolder40.Slot1);
            }
        }

        private sealed class DataTypeDropContext
        {
            public RightMenuViewModel Owner;
            public string DroppedFile;
            public string SourcePath;
            public string TargetPath;

            internal string GetFirstDataTypeFile()
            {
                // Resolves the one dropped file against the owner's DataType, then narrows the
                // result with DataTypeFileSelector.
                List<string> files = DataTypeResolver.EaNHcWW6x(Owner.DataType, new string[] { DroppedFile }, DataTypeResolver.bnq9uw3QaK);
                // FirstOrDefault gives null when the selector leaves no file.
                return DataTypeFileSelector.EaNHcWW6x(Owner.DataType, files, DataTypeFileSelector.qn7yPujFY9).FirstOrDefault();
            }

            internal Dictionary<string, string> GetDataTypeFiles()
            {
                // Uses the owner's ResInfo, so Owner must be set before this runs.
                return ResDragDropUtil.GetDataTypeFiles(Owner.ResInfo, DroppedFile);
            }

            internal void CopyDroppedPath()
            {
                // Hands SourcePath and TargetPath to FileContentWriter; both fields must be filled
                // first.
                FileContentWriter.EaNHcWW6x(SourcePath, TargetPath, FileContentWriter.QSlo20Avnw);
            }
        }

        private sealed class CommonModelSelection
        {
            public List<CommonModel> Items;

            internal string GetFirstItemName()
            {
                // The selector delegate is built on the first call and kept in
                // DelegateCache.PathNameSelector, so later calls reuse it; a null Items makes
                // Select throw ArgumentNullException.
                string[] names = Items.Select(DelegateCache.PathNameSelector ?? (DelegateCache.PathNameSelector = new Func<CommonModel, string>(DelegateCache.Instance.GetPathName))).ToArray();
                // Yields null when Items is empty or no name survives the resolver.
                return DataTypeResolver.EaNHcWW6x((DataType)1, names, DataTypeResolver.bnq9uw3QaK).FirstOrDefault();
            }
        }

        private sealed class RendererTypeMatcher
        {
            public RightMenuViewModel Owner;
            public CommonModel Model;

            internal bool MatchesModelType(RendererTypeInfo t)
            {
                // A renderer type matches when its Id equals the captured model's Id.
                return t.Id == Model.Id;
            }
        }

        private sealed class PathListProcessor
        {
            public int ExpectedNumber;
            public List<string> Paths;
            /// <summary>
            /// Lets ContinuationState reach the owning view model.
            /// </summary>
            public RendererTypeMatcher ModelScope;

            internal bool MatchesPathNumber(RendererPath t)
            {
                return t.Number == ExpectedNumber;
            }

            internal void ProcessAllPaths()
            {
                // Runs the cached PathOpener on each path in list order, building the delegate
                // once on first use.
                Paths.ForEach(DelegateCache.PathOpener ?? (DelegateCache.PathOpener = new Action<string>(DelegateCache.Instance.OpenPath)));
            }
        }

        private sealed class ContinuationState
        {
            public string FirstPath;
            public string SecondPath;
            public PathListProcessor Parent;

            internal void RunResourceOperation()
            {
                // Stops silently, with no message, when FirstPath fails the first check.
                if (!StringHelper.EaNHcWW6x(FirstPath, StringHelper.nCjdSRM3N7))
                {
                    return;
                }

                // Read only after the first check passes, so Parent and ModelScope must be set by
                // then.
                RightMenuViewModel owner = Parent.ModelScope.Owner;
                if (!StringHelper.EaNHcWW6x(SecondPath, StringHelper.hDy90EAsDF))
                {
                    // When SecondPath fails its check, message 60024 is shown and nothing is
                    // opened.
                    MessagePresenter.OpenResource(owner, ResourceHost.StringTable.paDV34NEFW(60024), MessagePresenter.Aq89DfPiod);
                    return;
                }

                string title = GetResourceString(26934);
                // The status text is posted before the open attempt, so it appears whether or not
                // the open succeeds.
                owner.ResInfo.ShowStatusMsg(StringFormatter.EaNHcWW6x(title, GetResourceString(27478), StringFormatter.DwukpykJt), null, false);
                // A false return joins the title with text 27444 and shows it as a message instead
                // of a silent failure.
                if (!FileOpenService.EaNHcWW6x(FirstPath, true, true, FileOpenService.alxqAlTNPs))
                {
                    MessagePresenter.OpenResource(owner, StringFormatter.EaNHcWW6x(title, ResourceHost.StringTable.paDV34NEFW(27444), StringFormatter.DwukpykJt), MessagePresenter.Aq89DfPiod);
                }
            }

            /// <summary>
            /// Looks the id up in ResourceHost.StringTable.
            /// </summary>
            internal static string GetResourceString(int id)
            {
                return ResourceHost.StringTable.paDV34NEFW(id);
            }
        }
    }
}
