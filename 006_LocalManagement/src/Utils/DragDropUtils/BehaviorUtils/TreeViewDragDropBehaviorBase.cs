/*
 * Makes a WPF element act as a drag source and drop target, and hands data decisions to advisor
 * objects. Initialize binds the advisors to the associated element, and subclasses attach mouse
 * and drag events through the Attach/Detach helpers. A left-button press records the element and
 * start point. A mouse move past the system drag threshold runs DragDrop.DoDragDrop, optionally
 * with a borderless feedback window that follows the cursor, and the advisor's FinishDrag gets the
 * result. On the target side, each drag event recomputes the drop effect, creates, moves or
 * removes a preview adorner in the main window's adorner layer, and forwards to the drop advisor.
 * A one-shot DispatcherTimer, started by subclasses, calls ExpandTreeVIewItem after 0.7 s unless a
 * leave or drop stops it first.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;
using LocalManagement.Utils.DragDropUtils.DragUtils;
using LocalManagement.Utils.DragDropUtils.DropUtils;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    public abstract partial class TreeViewDragDropBehaviorBase : BehaviorBase<FrameworkElement>
    {
        #region Overriden base class methods

        /// <summary>
        /// Sets the associated element as the advisors' drag source and drop target unless the
        /// matching UseCustom flag is set. The feedback elements get the element's DataContext so
        /// their bindings resolve against the same data. When UseCustomDropTarget is true or there
        /// is no drop advisor, the method returns before the feedback DataContexts are set.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            if (!UseCustomDragSource && DragSourceAdvisor != null)
                DragSourceAdvisor.DragSource = AssociatedObject;

            if (UseCustomDropTarget || DropTargetAdvisor == null)
                return;

            DropTargetAdvisor.DropTarget = AssociatedObject;

            if (DropTargetAdvisor.DropFeedbackForInvalidData != null)
                DropTargetAdvisor.DropFeedbackForInvalidData.DataContext = AssociatedObject.DataContext;

            if (DropTargetAdvisor.DropFeedbackForValidData != null)
                DropTargetAdvisor.DropFeedbackForValidData.DataContext = AssociatedObject.DataContext;
        }


        /// <summary>
        /// Adds nothing to the base, so handlers added with AttachDragEvents or AttachDropEvents
        /// stay attached until the matching Detach method is called.
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();
        }

        protected void CreateExpandTreeViewItemTimer()
        {
            // SystemIdle priority lets the tick wait until the dispatcher has no other pending
            // work, so expansion never competes with drag event handling.
            _treeViewItemExpansionTimer = new DispatcherTimer(DispatcherPriority.SystemIdle)
            {
                Interval = TimeSpan.FromSeconds(0.7)
            };
            _treeViewItemExpansionTimer.IsEnabled = true;
            _treeViewItemExpansionTimer.Start();
            // Attaching after Start is enough, because ticks are dispatched on this thread and
            // cannot run before this method returns.
            _treeViewItemExpansionTimer.Tick += new EventHandler(OnTreeViewItemExpansionTimerTick);
        }

        protected void StopExpandTreeViewItemTimer()
        {
            // Does nothing when no timer is pending, so leave and drop can call it
            // unconditionally.
            if (_treeViewItemExpansionTimer != null)
            {
                _treeViewItemExpansionTimer.IsEnabled = false;
                _treeViewItemExpansionTimer.Stop();
                _treeViewItemExpansionTimer.Tick -= new EventHandler(OnTreeViewItemExpansionTimerTick);
                _treeViewItemExpansionTimer = null;
            }
        }

        private void OnTreeViewItemExpansionTimerTick(object sender, EventArgs e)
        {
            // Stopping and discarding the timer before expanding makes each timer fire at most
            // once.
            StopExpandTreeViewItemTimer();
            ExpandTreeVIewItem();
        }

        /// <summary>
        /// Hook for subclasses that decide which item to expand; the default does nothing.
        /// </summary>
        protected virtual void ExpandTreeVIewItem() { }

        protected void AttachDragEvents(FrameworkElement dragsource)
        {
            // Preview (tunnelling) events reach the behavior before child controls handle the
            // click, so the drag still starts over items that handle mouse input themselves.
            dragsource.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(HandleDragSourcePreviewMouseLeftButtonDown);
            dragsource.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(HandleDragSourcePreviewMouseLeftButtonUp);
            dragsource.PreviewMouseMove += new MouseEventHandler(HandleDragSourcePreviewMouseMove);
        }

        protected void DetachDragEvents(FrameworkElement dragsource)
        {
            dragsource.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(HandleDragSourcePreviewMouseLeftButtonDown);
            dragsource.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(HandleDragSourcePreviewMouseLeftButtonUp);
            dragsource.PreviewMouseMove -= new MouseEventHandler(HandleDragSourcePreviewMouseMove);
        }

        private void HandleDragSourcePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A second or later click (ClickCount 2 and up) records no drag start, so a
            // double-click cannot arm a drag.
            if (e.ClickCount > 1)
            {
                return;
            }

            OnDragSourcePreviewMouseLeftButtonDown(e);
        }

        private void HandleDragSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the element on button up disarms the drag, so later moves without a new
            // press start nothing.
            mDraggedElt = null;
            OnDragSourcePreviewMouseLeftButtonUp(sender, e);
        }

        private void HandleDragSourcePreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag needs a recorded press, the button still down, no drag already running, and
            // movement past the threshold measured relative to the pressed element. mIsDragging
            // blocks re-entry while DoDragDrop's nested loop is still running.
            if (CanEnterDrag
                && mDraggedElt != null
                && !mIsDragging
                && e.LeftButton == MouseButtonState.Pressed
                && IsMovedEnoughForDrag(e.GetPosition(mDraggedElt)))
            {
                mIsDragging = true;

                try
                {
                    // Capture keeps mouse input on the dragged element, and the subclass's cursor
                    // replaces the system one for the whole drag.
                    Mouse.Capture(mDraggedElt);
                    Mouse.OverrideCursor = OverrideCursor;

                    if (DragSourceAdvisor != null)
                        StartDrag(mDraggedElt, DragSourceAdvisor);
                }
                finally
                {
                    // The finally resets all drag state whether the drag completed or threw, so
                    // each press starts at most one drag.
                    mIsDragging = false;

                    mDraggedElt = null;

                    Mouse.Capture(null);
                    Mouse.OverrideCursor = null;
                }
            }

            // The subclass hook runs on every move, whether or not a drag started.
            OnDragSourcePreviewMouseMove(sender, e);
        }

        private void StartDrag(UIElement e, IDragSourceAdvisor advisor)
        {
            // Stays None when there is no data object or DoDragDrop throws a COMException, and
            // FinishDrag then receives None.
            DragDropEffects resultEffects = DragDropEffects.None;

            try
            {
                if (advisor.IsDragFeedbackSupported)
                {
                    // Feedback handlers are attached only while the advisor supports feedback, and
                    // the finally below removes them under the same check.
                    e.GiveFeedback += OnDragFeedback;
                    e.QueryContinueDrag += OnQueryContinueDrag;

                    // The advisor's feedback object is cast to FrameworkElement and hosted as
                    // window content, then the window is positioned and shown before the drag loop
                    // starts.
                    ShowDragFeedbackWindow((FrameworkElement)advisor.DragFeedback);
                    mDragFeedbackWindow.Show();
                }

                // A hard cast: DragData must be a DataObject or null; null skips the drag
                // entirely.
                var dataObject = (DataObject)advisor.DragData;
                if (dataObject != null)
                {
                    try
                    {
                        // Blocks until the user drops or cancels, and returns the effect the
                        // target chose.
                        resultEffects = DragDrop.DoDragDrop(e, dataObject, advisor.SupportedEffects);
                    }
                    catch (COMException)
                    {
                    }
                }
            }
            finally
            {
                if (advisor.IsDragFeedbackSupported)
                {
                    e.GiveFeedback -= OnDragFeedback;
                    e.QueryContinueDrag -= OnQueryContinueDrag;

                    HideDragFeedbackWindow();
                }
            }

            // Called after the feedback window is gone, so the advisor sees the final effect, for
            // example Move, and can remove moved items.
            advisor.FinishDrag(resultEffects);
        }

        protected virtual void OnDragSourcePreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Start point is relative to the pressing element, the same frame IsMovedEnoughForDrag
            // later compares against.
            mDraggedElt = (UIElement)e.Source;
            mDragStartPoint = e.GetPosition(mDraggedElt);
        }

        protected virtual void OnDragSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void OnDragSourcePreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void OnDragFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Turning off default cursors keeps the OverrideCursor set before the drag instead of
            // the system drag cursors.
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // QueryContinueDrag is raised repeatedly during the drag loop, which makes the
            // feedback window track the cursor.
            SetDragFeedbackWindowLocation();
        }

        private void ShowDragFeedbackWindow(FrameworkElement dragFeedbackUi)
        {
            mDragFeedbackWindow = new Window();

            // Topmost, borderless, transparent and not hit-testable, so the window floats over
            // everything and never becomes the element under the cursor.
            mDragFeedbackWindow.Topmost = true;
            mDragFeedbackWindow.WindowStyle = WindowStyle.None;
            mDragFeedbackWindow.AllowsTransparency = true;
            mDragFeedbackWindow.AllowDrop = false;
            mDragFeedbackWindow.Background = null;
            mDragFeedbackWindow.IsHitTestVisible = false;
            mDragFeedbackWindow.SizeToContent = SizeToContent.WidthAndHeight;

            mDragFeedbackWindow.Content = dragFeedbackUi;

            SetDragFeedbackWindowLocation();
        }

        private void HideDragFeedbackWindow()
        {
            if (mDragFeedbackWindow != null)
            {
                // Content is cleared before closing so the advisor's feedback element loses this
                // window as its parent and can be hosted again on the next drag.
                mDragFeedbackWindow.Content = null;
                mDragFeedbackWindow.Close();
                mDragFeedbackWindow = null;
            }
        }

        /// <summary>
        /// Divides the cursor position by the DPI scale factors to get device-independent units,
        /// then offsets 5 units right and down. Example: cursor (300, 150) at scale 1.5 gives Left
        /// 205, Top 105.
        /// </summary>
        private void SetDragFeedbackWindowLocation()
        {
            double scaleFactorHorz, scaleFactorVert;
            System.Drawing.Point p;

            GetScaleFactors(out scaleFactorHorz
                , out scaleFactorVert);

            // If the cursor position can't be read, the window keeps its previous location.
            if (GetCursorPos(out p))
            {
                mDragFeedbackWindow.Left = (((p.X) / scaleFactorHorz) + 5);
                mDragFeedbackWindow.Top = (((p.Y) / scaleFactorVert) + 5);
            }
        }

        /// <summary>
        /// Either axis exceeding its threshold starts a drag, and the check is strictly greater.
        /// With a threshold of 4, a move of (5, 0) starts a drag and a move of (4, 4) does not.
        /// </summary>
        private bool IsMovedEnoughForDrag(Point eltPosition)
        {
            return SystemParameters.MinimumHorizontalDragDistance < Math.Abs(eltPosition.X - mDragStartPoint.X)
                | SystemParameters.MinimumVerticalDragDistance < Math.Abs(eltPosition.Y - mDragStartPoint.Y);
        }
        #endregion

        #region IDropTarget implementation

        protected void AttachDropEvents(FrameworkElement dropTarget)
        {
            // WPF raises drag events only on elements with AllowDrop set.
            dropTarget.AllowDrop = true;
            dropTarget.DragEnter += new DragEventHandler(OnDropTargetDragEnter);
            dropTarget.DragOver += new DragEventHandler(OnDropTargetDragOver);
            dropTarget.DragLeave += new DragEventHandler(OnDropTargetDragLeave);
            dropTarget.Drop += new DragEventHandler(OnDropTargetDrop);
        }

        protected void DetachDropEvents(FrameworkElement dropTarget)
        {
            dropTarget.AllowDrop = false;
            dropTarget.DragEnter -= new DragEventHandler(OnDropTargetDragEnter);
            dropTarget.DragOver -= new DragEventHandler(OnDropTargetDragOver);
            dropTarget.DragLeave -= new DragEventHandler(OnDropTargetDragLeave);
            dropTarget.Drop -= new DragEventHandler(OnDropTargetDrop);
        }


        /// <summary>
        /// Initializes drop effects and creates the preview for dragged data
        /// </summary>
        protected virtual void OnDropTargetDragEnter(object sender, DragEventArgs e)
        {
            UpdateEffects(e);

            Point mousePos = e.GetPosition((FrameworkElement)sender);

            // The preview adorns the sender, while the mouse position is relative to the sender so
            // PositionAdorner offsets within it.
            CreatePreviewAdorner((FrameworkElement)sender, e.Data, mousePos);

            if (DropTargetAdvisor == null)
            {
                e.Handled = false;
            }
            else
            {
                // The event counts as handled only if the advisor accepts entering drop mode.
                e.Handled = DropTargetAdvisor.EnterDropMode(e.Data);
            }
        }


        /// <summary>
        /// Updates effects and preview position
        /// </summary>
        protected virtual void OnDropTargetDragOver(object sender, DragEventArgs e)
        {
            // Recomputed on every DragOver because the Ctrl key state can change mid-drag.
            UpdateEffects(e);

            PositionAdorner(e.GetPosition((FrameworkElement)sender));

            if (DropTargetAdvisor == null)
            {
                e.Handled = false;
                return;
            }

            e.Handled = DropTargetAdvisor.IsValidDataObject(e.Data);
        }


        /// <summary>
        /// Discards preview for dragged data
        /// </summary>
        protected virtual void OnDropTargetDragLeave(object sender, DragEventArgs e)
        {
            UpdateEffects(e);

            RemovePreviewAdorner();

            if (DropTargetAdvisor == null)
            {
                e.Handled = false;
                return;
            }

            // Handled reflects whether the advisor left drop mode; a pending item expansion is
            // then cancelled.
            bool leaveDropMode = DropTargetAdvisor.LeaveDropMode();

            e.Handled = leaveDropMode;

            StopExpandTreeViewItemTimer();
        }

        /// <summary>
        /// Drops data into drag source
        /// </summary>
        protected virtual void OnDropTargetDrop(object sender, DragEventArgs e)
        {
            UpdateEffects(e);

            RemovePreviewAdorner();

            if (DropTargetAdvisor == null)
            {
                e.Handled = false;
                return;
            }

            // LeaveDropMode always follows CompleteDrop, but Handled reports only the drop's
            // success.
            bool successfulDrop = DropTargetAdvisor.CompleteDrop(e.Data);

            DropTargetAdvisor.LeaveDropMode();

            e.Handled = successfulDrop;

            StopExpandTreeViewItemTimer();
        }

        /// <summary>
        /// Updates drag effect and position of the preview
        /// </summary>
        protected virtual void UpdateEffects(DragEventArgs e)
        {
            // No advisor, unsupported data, or neither Move nor Copy allowed gives None. Exactly
            // one of Move or Copy allowed leaves Effects as it arrived. With both allowed, Ctrl
            // picks Copy, otherwise Move.
            if (DropTargetAdvisor == null)
            {
                e.Effects = DragDropEffects.None;

                return;
            }

            // If the advisor does not support the data being dragged over us,
            // then change the drag-effect to none
            if (!DropTargetAdvisor.IsValidDataObject(e.Data))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            if ((e.AllowedEffects & DragDropEffects.Move) == 0 && (e.AllowedEffects & DragDropEffects.Copy) == 0)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            if ((e.AllowedEffects & DragDropEffects.Move) != 0 && (e.AllowedEffects & DragDropEffects.Copy) != 0)
            {
                e.Effects = (e.KeyStates & DragDropKeyStates.ControlKey) != 0
                    ? DragDropEffects.Copy
                    : DragDropEffects.Move;
            }
        }


        /// <summary>
        /// Creates the drop preview for the specified object e at the specified location
        /// </summary>
        protected void CreatePreviewAdorner(FrameworkElement adornedElt, IDataObject data, Point mousePos)
        {
            // Only one preview exists at a time; a repeated DragEnter keeps the existing one and
            // its valid or invalid choice.
            if (mDropPreviewAdorner != null)
                return;

            IDropTargetAdvisor advisor = DropTargetAdvisor;
            FrameworkElement previewElt = null;

            if (advisor != null)
            {
                previewElt = advisor.IsValidDataObject(data)
                    ? advisor.DropFeedbackForValidData
                    : advisor.DropFeedbackForInvalidData;
            }

            // Without a feedback element no adorner is made, and PositionAdorner and
            // RemovePreviewAdorner then do nothing.
            if (previewElt == null)
                return;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(Application.Current.MainWindow);

            mDropPreviewAdorner = new FrameworkElementAdorner(previewElt, adornedElt);

            // Positioned before being added, so its first render is already at the cursor.
            PositionAdorner(mousePos);

            adornerLayer.Add(mDropPreviewAdorner);
        }


        /// <summary>
        /// Positions the drop preview adorner.
        /// </summary>
        protected void PositionAdorner(Point pos)
        {
            if (mDropPreviewAdorner == null)
                return;

            // Offsets the preview 5 right and 20 above the cursor. Mouse (100, 50) puts it at
            // (105, 30).
            mDropPreviewAdorner.PositionX = pos.X + 5;
            mDropPreviewAdorner.PositionY = pos.Y - 20;
        }


        /// <summary>
        /// Removes preview for drop operation
        /// </summary>
        protected void RemovePreviewAdorner()
        {
            if (mDropPreviewAdorner == null)
                return;

            // Removed from the same main-window adorner layer CreatePreviewAdorner added it to.
            AdornerLayer.GetAdornerLayer(Application.Current.MainWindow).Remove(mDropPreviewAdorner);
            mDropPreviewAdorner.DisconnectChild();

            mDropPreviewAdorner = null;
        }
        #endregion

        /// <summary>
        /// M11 and M22 of TransformToDevice are the horizontal and vertical DPI scales, for example
        /// 1.5 at 144 DPI. Both fall back to 1 when the main window has no presentation source.
        /// </summary>
        public static void GetScaleFactors(out double dpiScaleFactorX, out double dpiScaleFactorY)
        {
            var source = PresentationSource.FromVisual(Application.Current.MainWindow);
            if (source is null)
            {
                dpiScaleFactorX = 1;
                dpiScaleFactorY = 1;
                return;
            }

            var matrix = source.CompositionTarget.TransformToDevice;
            dpiScaleFactorX = matrix.M11;
            dpiScaleFactorY = matrix.M22;
        }

        #region Public Properties

        /// <summary>
        /// Applied through Mouse.OverrideCursor for the whole drag and reset to null afterwards.
        /// </summary>
        protected abstract Cursor OverrideCursor { get; }

        /// <summary>
        /// Returning false stops drags from starting; the mouse-move hook still runs.
        /// </summary>
        protected virtual bool CanEnterDrag => true;

        /// <summary>
        /// Gets/sets the drag drop advisor that provides application-specific drag-drop support.
        /// </summary>
        public virtual IDropTargetAdvisor DropTargetAdvisor
        {
            get { return _dropTargetAdvisor; }
            set { _dropTargetAdvisor = value; }
        }

        /// <summary>
        ///  use custom drag source or not.
        /// </summary>
        public virtual bool UseCustomDragSource
        {
            // Read only in Initialize; changing it afterwards does not undo or redo the DragSource
            // assignment.
            get { return _useCustomDragSource; }
            set { _useCustomDragSource = value; }
        }

        /// <summary>
        /// Gets/sets the drag drop advisor for this behaviors drag-source element.
        /// </summary>
        public virtual IDragSourceAdvisor DragSourceAdvisor
        {
            get { return _dragSourceAdvisor; }
            set { _dragSourceAdvisor = value; }
        }

        /// <summary>
        /// use custom drop target or not.
        /// </summary>
        public virtual bool UseCustomDropTarget
        {
            // Read only in Initialize; when true, the advisor's DropTarget and feedback
            // DataContexts are left untouched.
            get { return _useCustomDropTarget; }
            set { _useCustomDropTarget = value; }
        }

        #endregion
        #region Private data


        /// <summary>
        /// Non-null only between ShowDragFeedbackWindow and HideDragFeedbackWindow during one drag.
        /// </summary>
        protected Window mDragFeedbackWindow;

        /// <summary>
        /// Set on a single-click press; cleared on button up and after every drag attempt.
        /// </summary>
        protected UIElement mDraggedElt;
        /// <summary>
        /// Relative to mDraggedElt, not the screen.
        /// </summary>
        protected Point mDragStartPoint;
        protected bool mIsDragging;

        /// <summary>
        /// Null whenever no item expansion is pending.
        /// </summary>
        private DispatcherTimer _treeViewItemExpansionTimer;

        #endregion
        private IDropTargetAdvisor _dropTargetAdvisor;

        private bool _useCustomDragSource;


        private IDragSourceAdvisor _dragSourceAdvisor;

        private bool _useCustomDropTarget;
    }
}
