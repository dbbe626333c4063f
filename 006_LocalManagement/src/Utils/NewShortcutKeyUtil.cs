/*
 * Maps configured keyboard shortcuts to actions in the local-management views: each public
 * *_KeyDown handler converts the pressed WPF key to a virtual-key code, reads the shortcut
 * settings once, and runs every action whose shortcut matches through IsKeyDown. The handlers act
 * on view models the host assigns to the instance's properties (BigPictureVm, TagVm, RendererVm,
 * LocalClassifyVm), and these must be set before the matching events arrive. Several handlers also
 * call partial methods so the same keystroke reaches further panels.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Options.ViewModels;
using LocalManagement.Interfaces;
using LocalManagement.ViewModels;
using LocalManagement.ViewModels.MyAdd.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Utils
{
    /// <summary>
    /// A tag list the tag shortcuts act on: the old filter's and V2's tag view models.
    /// </summary>
    public interface ITagListViewModel
    {
        /// <summary>
        /// The shortcut handlers look up the target node by matching ClickTagNodeId against the Id
        /// of entries in this collection itself.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<LocalManagement.Models.TagNode> Items { get; }

        /// <summary>
        /// Id of the node the user last clicked; when no entry in Items has it, the handlers pass
        /// null to AddTag, EditTag or DeleteTag.
        /// </summary>
        int ClickTagNodeId { get; }

        void AddTag(LocalManagement.Models.TagNode selNode);

        void EditTag(LocalManagement.Models.TagNode selNode);

        void DeleteTag(LocalManagement.Models.TagNode selNode);
    }

    public partial class NewShortcutKeyUtil
    {

        /// <summary>
        /// Old big-picture viewer; it may be null, and BigImage_KeyDown then skips every
        /// big-picture action.
        /// </summary>
        private BigPictureViewModel _bigPictureVm;

        /// <summary>
        /// Target of TagList_KeyDown, which does not check it for null.
        /// </summary>
        private ITagListViewModel _tagVm;

        public BigPictureViewModel BigPictureVm { get => _bigPictureVm; set => _bigPictureVm = value; }

        public ITagListViewModel TagVm { get => _tagVm; set => _tagVm = value; }

        /// <summary>
        /// 快捷键设置（选项服务里由选项页编辑的那一份）
        /// </summary>
        public static ShortcutKeyViewModel ShortcutKeys => Caliburn.Micro.IoC.Get<IOptionsService>().Options.ShortcutKeys;

        /// <summary>
        /// 旧版渲染器筛选（Filter/RendererViewModel）
        /// </summary>
        public LocalManagement.ViewModels.MyAdd.Filter.RendererViewModel RendererVm { get; set; }

        /// <summary>
        /// 旧版本地分类树（LocalClassifyViewModel）
        /// </summary>
        public LocalManagement.ViewModels.MyAdd.LocalClassifyViewModel LocalClassifyVm { get; set; }





        /// <summary>
        /// 是否按下了指定的按键
        /// </summary>
        /// <param name="key"></param>
        /// <param name="currentVirtualKey"></param>
        /// <returns></returns>
        public static bool IsKeyDown(Mapkeys key, int currentVirtualKey)
        {
            // Unset shortcuts (VirtualKey 0) never match, whatever is pressed.
            if (key.VirtualKey != 0)
            {
                // Only the low 16 bits are compared, so a stored value of 0x10041 matches a key
                // code of 0x41; a nonzero value with zero low bits gets past the first check and
                // matches key code 0.
                if ((key.VirtualKey & 0xFFFF) == currentVirtualKey)
                {
                    // The held modifiers must be exactly the configured ones, so a shortcut set to
                    // ModifierKeys.None does not match while Ctrl or Shift is held as well.
                    return Keyboard.Modifiers == key.ModifierKeys;
                }
            }
            // A key that differs, or an unset shortcut, reaches this line.
            return false;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewShortcutKeyUtil()
        {
        }



        public async void LocalManagement_KeyDown(object sender, KeyEventArgs e)
        {
            // Every handler compares virtual-key codes rather than WPF Key values, since the
            // settings store virtual keys.
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            // ShortcutKeys goes through the IoC container on each access, so reading it once keeps
            // every check in this keystroke on the same settings object.
            var 组信息 = ShortcutKeys;

            if (IsKeyDown(组信息.CloseWindow, currentVirtualKey))
            {
                // Hiding the window does not end the handler: the selected-panel call below still
                // runs for the same key.
                Caliburn.Micro.IoC.Get<IMgService>().Invoke("hfHideWindowByGesture");
            }
            // The actions on the selected panel of the new UI are in the V2 piece.
            this.SelectedPanel_KeyDown(currentVirtualKey, 组信息);
        }

        partial void SelectedPanel_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息);

        public void ImageList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            // Deleting and copying act on the selected panel of the new UI (V2 piece).
            this.SelectedImageList_KeyDown(currentVirtualKey, 组信息);
            // The two checks are independent; if both shortcuts were set to the same key, the list
            // would scroll to the top and then to the bottom.
            if (IsKeyDown(组信息.SwitchUpOnList, currentVirtualKey))
            {
                if (sender is DependencyObject dependencyObject)
                {
                    // If GetVisualChild finds no ScrollViewer, the null-conditional call skips
                    // scrolling.
                    var scrollViewer = dependencyObject.GetVisualChild<ScrollViewer>();
                    scrollViewer?.ScrollToTop();
                }
            }
            if (IsKeyDown(组信息.SwitchDownOnList, currentVirtualKey))
            {
                if (sender is DependencyObject dependencyObject)
                {
                    var scrollViewer = dependencyObject.GetVisualChild<ScrollViewer>();
                    scrollViewer?.ScrollToBottom();
                }
            }


        }

        partial void SelectedImageList_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息);

        public void BigImage_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            // Both viewers get the call (the inspiration viewer's in the V2 piece); whichever
            // reference is null is skipped, and if both are set both move.
            this.InspirationBigImage_KeyDown(currentVirtualKey, 组信息);
            if (IsKeyDown(组信息.SwitchLeftOnList, currentVirtualKey))
            {
                BigPictureVm?.PreviousPicture();
            }
            if (IsKeyDown(组信息.SwitchRightOnList, currentVirtualKey))
            {
                BigPictureVm?.NextPicture();
            }
            // SwitchRes(true) is bound to two shortcuts, ModelPageDown and ModelPageSwitchOnView;
            // if both share a key, it runs twice for one press.
            if (IsKeyDown(组信息.ModelPageDown, currentVirtualKey))
            {
                // The main view model is fetched from GlobalCache on each call and passed along
                // with the direction flag.
                BigPictureVm?.SwitchRes(true, GlobalCache.GetMainViewModel());
            }
            if (IsKeyDown(组信息.ModelPageUp, currentVirtualKey))
            {
                BigPictureVm?.SwitchRes(false, GlobalCache.GetMainViewModel());
            }
            if (IsKeyDown(组信息.ModelPageSwitchOnView, currentVirtualKey))
            {
                BigPictureVm?.SwitchRes(true, GlobalCache.GetMainViewModel());
            }



        }

        partial void InspirationBigImage_KeyDown(int currentVirtualKey, ShortcutKeyViewModel 组信息);

        public void RendererList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            if (IsKeyDown(组信息.NewClassification, currentVirtualKey))
            {
                // Unlike BigPictureVm, RendererVm has no null check, so it must be assigned before
                // this list receives keys; FirstOrDefault yields null when no item has
                // ClickRendererNodeId.
                RendererVm.AddRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
            if (IsKeyDown(组信息.DeleteOnMouseFocus, currentVirtualKey))
            {
                RendererVm.DeleteRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
            if (IsKeyDown(组信息.RenameOnMouseFocus, currentVirtualKey))
            {
                RendererVm.EditRenderer(RendererVm.Items.FirstOrDefault(t => t.Id == RendererVm.ClickRendererNodeId));
            }
        }

        public void LocalClassify_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            // The classify tree acts on its own selection, so no node is looked up here;
            // LocalClassifyVm must already be assigned.
            if (IsKeyDown(组信息.ClassificationMoveUp, currentVirtualKey))
            {
                LocalClassifyVm.MoveUpClassify();
            }
            if (IsKeyDown(组信息.ClassificationMoveDown, currentVirtualKey))
            {
                LocalClassifyVm.MoveDownClassify();
            }
            // NewClassification, DeleteOnMouseFocus and RenameOnMouseFocus are shared by the
            // renderer, classify and tag handlers, so one shortcut does the matching action in
            // whichever list raised the event.
            if (IsKeyDown(组信息.NewClassification, currentVirtualKey))
            {
                LocalClassifyVm.AddLevelClassify();
            }
            if (IsKeyDown(组信息.DeleteOnMouseFocus, currentVirtualKey))
            {
                LocalClassifyVm.DeleteClassify();
            }
            if (IsKeyDown(组信息.RenameOnMouseFocus, currentVirtualKey))
            {
                LocalClassifyVm.ModifyClassifyName();
            }
        }

        public void TagList_KeyDown(object sender, KeyEventArgs e)
        {
            var currentVirtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            var 组信息 = ShortcutKeys;

            if (IsKeyDown(组信息.NewClassification, currentVirtualKey))
            {
                // Items is searched for the clicked Id, e.g. ClickTagNodeId 7 selects the first
                // node with Id 7, or null if none has it.
                TagVm.AddTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
            if (IsKeyDown(组信息.DeleteOnMouseFocus, currentVirtualKey))
            {
                TagVm.DeleteTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
            if (IsKeyDown(组信息.RenameOnMouseFocus, currentVirtualKey))
            {
                TagVm.EditTag(TagVm.Items.FirstOrDefault(e => e.Id == TagVm.ClickTagNodeId));
            }
        }
    }
}
