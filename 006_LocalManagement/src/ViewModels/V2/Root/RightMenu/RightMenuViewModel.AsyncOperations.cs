/*
 * Small holder classes carry state for delegate callbacks used by the right menu's asynchronous
 * operations. They filter image path lists, compare paths, match renderer ids and clean a resource
 * folder. FolderCleanup reads its mode and image list through a two-step scope chain,
 * RendererContext and then ThingContext, so both must be filled in before CleanFolder runs.
 * AsyncOperations bundles a database, path, resource, images and things, and starts the state
 * machines for saving and deleting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.V2.Root.RightMenu;

public partial class RightMenuViewModel : ScreenEx
{
    private sealed class ImageCollectionData
    {
        public List<string> Files;

        /// <summary>
        /// Used as a per-image callback: it removes the first list entry equal to the image's
        /// relative path, and leaves the list unchanged when there is no match.
        /// </summary>
        internal void RemoveImage(LocalResImg image)
        {
            Files.Remove(image.ImageRelativePath);
        }
    }

    private sealed class ResourceContext
    {
        public ThingInfo Host;

        public string TargetPath;

        internal bool MatchesTarget()
        {
            // Host must be set before this is called, because its ResPath is read directly.
            return PathMatcher.EaNHcWW6x(TargetPath, Host.ResPath, true, PathMatcher.DqgA5nXRjR);
        }
    }

    private sealed class ListItemContext
    {
        public RendererPath Item;

        internal bool IsRendererType(RendererTypeInfo type)
        {
            // The id is copied into a local because the formatter takes it by ref, and a property
            // cannot be passed that way.
            int id = type.Id;
            return SingletonHolder40.EaNHcWW6x(IntFormatter.EaNHcWW6x(ref id, IntFormatter.c7dTSK3UE), Item.RendererId, SingletonHolder40.Slot1);
        }
    }

    private sealed class PendingCopy
    {
        public string Destination;

        public string Source;

        internal bool IsSamePath()
        {
            return PathMatcher.EaNHcWW6x(Destination, Source, true, PathMatcher.DqgA5nXRjR);
        }
    }

    private sealed class ThingContext
    {
        public ThingInfo Thing;

        /// <summary>
        /// When true, CleanFolder takes every file found in the folder; when false, it skips files
        /// still referenced by Thing.ImageList.
        /// </summary>
        public bool CleanAll;
    }

    private sealed class RendererContext
    {
        public RendererPath Renderer;

        public ThingContext Scope;

        internal bool IsRendererType(RendererTypeInfo type)
        {
            int id = type.Id;
            return SingletonHolder40.EaNHcWW6x(IntFormatter.EaNHcWW6x(ref id, IntFormatter.c7dTSK3UE), Renderer.RendererId, SingletonHolder40.Slot1);
        }
    }

    private sealed class FolderCleanup
    {
        public string Folder;

        public string KeepPath;

        public RendererContext Scope;

        /// <summary>
        /// First gathers the files to process, then handles each one, then lists the folder a
        /// second time for a follow-up pass.
        /// </summary>
        internal void CleanFolder()
        {
            List<string> files = new List<string>();
            if (Scope.Scope.CleanAll)
            {
                files.AddRange(JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot3));
            }
            else
            {
                // Starts from the full listing and strips every ImageRelativePath in the image
                // list. For example, with a.png and b.png on disk and a.png listed, only b.png
                // remains; only exact string matches are stripped.
                ImagePathFilter filter = new ImagePathFilter();
                filter.Paths = JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot3).ToList();
                CoreUtil.ForEachEx<LocalResImg>(Scope.Scope.Thing.ImageList, filter.RemoveImage);
                files.AddRange(filter.Paths);
            }
            // KeepPath is excluded in both modes, and only its first occurrence is removed.
            files.Remove(KeepPath);
            files.ForEach(DelegateCache.Instance.OpenPathSafely);
            // This listing is taken after the per-file pass, with Slot2 instead of Slot3, so it
            // reflects the folder as it stands after that pass.
            string[] remaining = JPmgec9GIF3vameEklk.EaNHcWW6x(Folder, ResourceHost.StringTable.paDV34NEFW(27490), SearchOption.AllDirectories, JPmgec9GIF3vameEklk.Slot2);
            CoreUtil.ForEachEx<string>(remaining, DelegateCache.Instance.XwUtrgH4iy);
        }
    }

    private sealed class ImagePathFilter
    {
        public List<string> Paths;

        internal void RemoveImage(LocalResImg image)
        {
            Paths.Remove(image.ImageRelativePath);
        }
    }

    private sealed partial class AsyncOperations
    {
        /// <summary>
        /// These fields are read by the state machines through their owner reference.
        /// </summary>
        public IMyAddDb Database;

        public string Path;

        public LocalRes Resource;

        public List<ImageInfo> Images;

        public List<ThingInfo> Things;

        [AsyncStateMachine(typeof(SaveToDbStateMachine))]
        internal Task<string> SaveToDbAsync()
        {
            // A state of -1 marks the machine as not started. Start runs it synchronously up to
            // its first incomplete await, and the returned task later yields the string result.
            SaveToDbStateMachine stateMachine = default(SaveToDbStateMachine);
            stateMachine.methodBuilder = AsyncTaskMethodBuilder<string>.Create();
            stateMachine.owner = this;
            stateMachine.state = -1;
            stateMachine.methodBuilder.Start(ref stateMachine);
            return stateMachine.methodBuilder.Task;
        }

        [AsyncStateMachine(typeof(DeleteLocalResStateMachine))]
        internal Task DeleteLocalResAsync()
        {
            DeleteLocalResStateMachine stateMachine = default(DeleteLocalResStateMachine);
            // Follows the same start pattern as SaveToDbAsync, but the builder comes from
            // TaskBuilderFactory and the task is returned through AsyncTaskReturner.
            stateMachine.NtseE6p6rB = TaskBuilderFactory.EaNHcWW6x(TaskBuilderFactory.PHcH9uQl94);
            stateMachine.owner = this;
            stateMachine.state = -1;
            stateMachine.NtseE6p6rB.Start(ref stateMachine);
            return AsyncTaskReturner.EaNHcWW6x(ref stateMachine.NtseE6p6rB, AsyncTaskReturner.CTYHIssalV);
        }

        private partial struct SaveToDbStateMachine : IAsyncStateMachine
        {
            public int state;

            public AsyncTaskMethodBuilder<string> methodBuilder;

            public object owner;

            /// <summary>
            /// Keeps the pending two-string result between the suspension and resumption of the
            /// state machine.
            /// </summary>
            private TaskAwaiter<(string, string)> awaiter;

            internal static object guard;
        }
    }
}
