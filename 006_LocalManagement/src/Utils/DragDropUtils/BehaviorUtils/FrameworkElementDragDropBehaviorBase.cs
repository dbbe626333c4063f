/*
 * Gives a WPF framework element drag-source and drop-target behavior, with the drag and drop logic
 * handed to advisor objects. On the drag side, a preview mouse-down records the pressed element
 * and start point. A later preview mouse-move that passes the system drag threshold with the left
 * button held captures the mouse and runs DoDrag, which can show a floating feedback window that
 * follows the cursor, calls DragDrop.DoDragDrop and reports the result to the advisor. On the drop
 * side, the preview drag handlers compute effects, keep one preview adorner and delegate to the
 * drop advisor. DropEventsPropagationMode decides whether each drop event is marked handled.
 * Derived classes must call the Attach and Detach methods themselves.
 */
using System;
using PelneZa;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;
using LocalManagement.Utils.DragDropUtils.DragUtils;
using LocalManagement.Utils.DragDropUtils.DropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
// ReSharper disable once RedundantUsingDirective
using Microsoft.Xaml.Behaviors;
using System.Runtime.InteropServices;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
	#region Drag source implementation

	/// <summary>
	///     Base class for objects that implement a drop or drag behavior that attaches handlers to a framework element.
	/// </summary>
	public abstract partial class FrameworkElementDragDropBehaviorBase : BehaviorBase<FrameworkElement>
	{
		/// <summary>
		/// Floating feedback window for the current drag; it exists only while DoDrag runs with an
		/// advisor that supports feedback.
		/// </summary>
		protected Window mDragFeedbackWindow;
		protected UIElement mDraggedElt;
		/// <summary>
		/// Press position relative to mDraggedElt, used as the origin in IsDragGesture.
		/// </summary>
		protected Point mDragStartPoint;
		/// <summary>
		/// True while DoDrag runs, so a mouse move raised during the blocking DoDragDrop call
		/// cannot start a second drag.
		/// </summary>
		protected bool mIsDragging;
		#region Public properties

		/// <summary>
		///     Advisor (provider) that provides drop-related functionality for the attached element.
		/// </summary>
		public abstract IDropTargetAdvisor DropTargetAdvisor { get; set; }

		/// <summary>
		/// Flag that determines if this behavior implements the drag source role or if the user wants
		/// the attached element and/or its logical children to be the drag source. When this flag is set,
		/// the behavior will stay behind and its <see cref="DragSourceAdvisor"/> property will be ignored.
		/// </summary>
		/// <remarks>The typical scenario in which this flag will be set is when the behavior
		/// provides the drop target role and you want an item in an item control to be the drag source.</remarks>
		public abstract bool UseCustomDragSource { get; set; }

		/// <summary>
		/// Advisor (provider) that provides drag-related functionality for the attached element.
		/// </summary>
		public abstract IDragSourceAdvisor DragSourceAdvisor { get; set; }

		/// <summary>
		/// Flag that determines if this behavior implements the drop target role or if the user wants
		/// the attached element and/or its logical children to be the drop target. When this flag is set,
		/// the behavior will stay behind and its <see cref="DropTargetAdvisor"/> property will be ignored.
		/// </summary>
		/// <remarks>The typical scenario in which this flag will be set is when the behavior
		/// provides the dragsource role and you want an item in an item control to be the drop target.</remarks>
		public abstract bool UseCustomDropTarget { get; set; }
		#endregion

		#region Private properties

		/// <summary>
		///     Cursor shown while dragging.
		/// </summary>
		protected abstract Cursor OverrideCursor { get; }

		/// <summary>
		///     Gets whether a drag may be started.
		/// </summary>
		protected virtual bool CanEnterDrag => true;

		/// <summary>
		/// Backing field, set only from the constructor because the property setter is private.
		/// </summary>
		private DropEventsPropagationMode _DropEventsPropagationMode;

		/// <summary>
		///     Gets or sets the drop event propagation behavior.
		/// </summary>
		protected DropEventsPropagationMode DropEventsPropagationMode
		{
			get => _DropEventsPropagationMode;
			private set => _DropEventsPropagationMode = value;
		}
		#endregion

		/// <summary>
		///     Default constructor.
		/// </summary>
		public FrameworkElementDragDropBehaviorBase() : this(DropEventsPropagationMode.Default)
		{
		}

		/// <summary>
		/// Fixes the propagation mode for the behavior's lifetime; the parameterless constructor
		/// passes Default.
		/// </summary>
		public FrameworkElementDragDropBehaviorBase(DropEventsPropagationMode dropEventsPropagationMode)
		{
			DropEventsPropagationMode = dropEventsPropagationMode;
		}

		/// <summary>
		/// Points each advisor at the associated element and gives both drop feedback elements its
		/// DataContext, so bindings inside the preview resolve against the same data as the target.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			if (!UseCustomDragSource)
			{
				if (DragSourceAdvisor != null)
					DragSourceAdvisor.DragSource = AssociatedObject;
			}
			// With a custom drop target the drop advisor is left unconfigured here.
			if (UseCustomDropTarget)
				return;
			if (DropTargetAdvisor != null)
			{
				DropTargetAdvisor.DropTarget = AssociatedObject;
				if (DropTargetAdvisor.DropFeedbackForInvalidData != null)
					DropTargetAdvisor.DropFeedbackForInvalidData.DataContext = AssociatedObject.DataContext;
				if (DropTargetAdvisor.DropFeedbackForValidData != null)
					DropTargetAdvisor.DropFeedbackForValidData.DataContext = AssociatedObject.DataContext;
			}
		}

		protected override void Uninitialize()
		{
			base.Uninitialize();
		}

		#region Drag events

		/// <summary>
		/// Uses tunnelling preview events, so the handlers on this element run before handlers on
		/// its children see the mouse.
		/// </summary>
		protected void AttachDragEvents(FrameworkElement dragsource)
		{
			dragsource.PreviewMouseDown += OnDragSourcePreviewMouseDown;
			dragsource.PreviewMouseMove += OnDragSourcePreviewMouseMove;
		}

		/// <summary>
		/// Must receive the same element passed to AttachDragEvents for the handlers to be removed.
		/// </summary>
		protected void DetachDragEvents(FrameworkElement dragsource)
		{
			dragsource.PreviewMouseDown -= OnDragSourcePreviewMouseDown;
			dragsource.PreviewMouseMove -= OnDragSourcePreviewMouseMove;
		}

		private void OnDragSourcePreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// The second press of a double-click is ignored, so it neither resets the start point
			// nor replaces the pressed element.
			if (e.ClickCount > 1) return;
			mDraggedElt = (UIElement)e.Source;
			mDragStartPoint = e.GetPosition(mDraggedElt);
		}

		private void OnDragSourcePreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (!CanEnterDrag) return;
			if (mDraggedElt == null) return;
			if (!mIsDragging)
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					// If both minimum drag distances were 4, a move from (10,10) to (13,12) does
					// not start a drag, but (15,10) does.
					if (!IsDragGesture(e.GetPosition(mDraggedElt))) return;
					mIsDragging = true;
					// DoDrag blocks until the drop completes or is cancelled; the finally clears
					// the state, releases capture and restores the cursor even if the drag throws.
					try
					{
						Mouse.Capture(mDraggedElt);
						Mouse.OverrideCursor = OverrideCursor;
						if (DragSourceAdvisor != null)
							DoDrag(mDraggedElt, DragSourceAdvisor);
						else
							GlobalInfo.Log.Error(string.Format(@"No drag source advisor is set for {0}.", mDraggedElt), null);
					}
					finally
					{
						mIsDragging = false;
						mDraggedElt = null;
						Mouse.Capture(null);
						Mouse.OverrideCursor = null;
					}
				}
			}
		}

		/// <summary>
		/// Feedback handlers and the window exist only around the DoDragDrop call. FinishDrag
		/// receives None when no data object is set or a COMException is caught.
		/// </summary>
		private void DoDrag(UIElement dragElement, IDragSourceAdvisor advisor)
		{
			DragDropEffects resultEffects = DragDropEffects.None;
			try
			{
				if (advisor.IsDragFeedbackSupported)
				{
					dragElement.GiveFeedback += OnDragSourceGiveFeedback;
					dragElement.QueryContinueDrag += OnDragSourceQueryContinueDrag;
					CreateDragFeedbackWindow((FrameworkElement)advisor.DragFeedback);
					mDragFeedbackWindow.Show();
				}
				DataObject dataObject = advisor.DragData;
				if (dataObject == null)
				{
					GlobalInfo.Log.Error(string.Format(@"IDragSourceAdvisor.DataObject should be set before dragging.", dragElement), null);
				}
				else
				{
					try
					{
						// Blocks until the drag ends and returns the effect chosen by the drop
						// target.
						resultEffects = DragDrop.DoDragDrop(dragElement, dataObject, advisor.SupportedEffects);
					}
					catch (COMException ce)
					{
						GlobalInfo.Log.Error(@"Drag and drop exception:", ce);
					}
				}
			}
			finally
			{
				if (advisor.IsDragFeedbackSupported)
				{
					dragElement.GiveFeedback -= OnDragSourceGiveFeedback;
					dragElement.QueryContinueDrag -= OnDragSourceQueryContinueDrag;
					DestroyDragFeedbackWindow();
				}
			}
			// This runs after the finally, so FinishDrag is skipped if an exception other than a
			// COMException escapes.
			advisor.FinishDrag(resultEffects);
		}

		/// <summary>
		/// Turning off the default cursors keeps the cursor set through Mouse.OverrideCursor for
		/// the whole drag.
		/// </summary>
		private void OnDragSourceGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = false;
			e.Handled = true;
		}

		/// <summary>
		/// QueryContinueDrag fires repeatedly during a drag and serves as the tick that moves the
		/// feedback window. e.Action is left as it is, so the default continue or cancel rules
		/// apply.
		/// </summary>
		private void OnDragSourceQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			UpdateDragFeedbackWindowPosition();
		}

		/// <summary>
		/// Borderless, transparent, topmost, sized to its content and not hit-testable, so it
		/// floats by the cursor without taking drops or input. It is positioned before Show.
		/// </summary>
		private void CreateDragFeedbackWindow(FrameworkElement content)
		{
			mDragFeedbackWindow = new Window
			{
				WindowStyle = WindowStyle.None,
				AllowsTransparency = true,
				AllowDrop = false,
				Background = null,
				IsHitTestVisible = false,
				SizeToContent = SizeToContent.WidthAndHeight,
				Topmost = true,
				ShowInTaskbar = false,
				Cursor = Cursors.Arrow,
				UseLayoutRounding = true
			};
			mDragFeedbackWindow.Content = content;
			UpdateDragFeedbackWindowPosition();
		}

		private void DestroyDragFeedbackWindow()
		{
			if (mDragFeedbackWindow != null)
			{
				// Clearing Content frees the advisor's feedback element from this window so it can
				// be shown again in a later drag.
				mDragFeedbackWindow.Content = null;
				mDragFeedbackWindow.Close();
				mDragFeedbackWindow = null;
			}
		}

		/// <summary>
		/// GetCursorPos returns physical pixels, which are divided by the DPI scale to get WPF
		/// units. For example, a cursor at (300,200) at scale 1.5 gives Left 205 and Top about
		/// 138.3. If the call fails, the window keeps its last position.
		/// </summary>
		private void UpdateDragFeedbackWindowPosition()
		{
			var cursorPosition = new System.Drawing.Point();
			if (!Win32Mouse.GetCursorPos(ref cursorPosition)) return;
			GetScaleFactors(out double dpiScaleFactorX, out double dpiScaleFactorY);
			mDragFeedbackWindow.Left = cursorPosition.X / dpiScaleFactorX + 5;
			mDragFeedbackWindow.Top = cursorPosition.Y / dpiScaleFactorY + 5;
		}

		/// <summary>
		/// Reads the device transform of the main window; if that window has no presentation source
		/// yet, both factors fall back to 1.
		/// </summary>
		public static void GetScaleFactors(out double dpiScaleFactorX, out double dpiScaleFactorY)
		{
			PresentationSource s = PresentationSource.FromVisual(Application.Current.MainWindow);
			if (s != null)
			{
				dpiScaleFactorX = s.CompositionTarget.TransformToDevice.M11;
				dpiScaleFactorY = s.CompositionTarget.TransformToDevice.M22;
			}
			else
			{
				dpiScaleFactorX = 1;
				dpiScaleFactorY = 1;
			}
		}

		/// <summary>
		/// Either axis alone is enough, and the distance must strictly exceed the system minimum.
		/// </summary>
		private bool IsDragGesture(Point position)
		{
			return Math.Abs(position.X - mDragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
					Math.Abs(position.Y - mDragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance;
		}
		#endregion

		#region Drop events

		protected void AttachDropEvents(FrameworkElement dropTarget)
		{
			// Without AllowDrop the element receives no drag events.
			dropTarget.AllowDrop = true;
			dropTarget.PreviewDragEnter += OnDropTargetPreviewDragEnter;
			dropTarget.PreviewDragOver += OnDropTargetPreviewDragOver;
			dropTarget.PreviewDragLeave += OnDropTargetPreviewDragLeave;
			dropTarget.PreviewDrop += OnDropTargetPreviewDrop;
		}

		protected void DetachDropEvents(FrameworkElement dropTarget)
		{
			// AllowDrop is set to false whatever its value was before attaching.
			dropTarget.AllowDrop = false;
			dropTarget.PreviewDragEnter -= OnDropTargetPreviewDragEnter;
			dropTarget.PreviewDragOver -= OnDropTargetPreviewDragOver;
			dropTarget.PreviewDragLeave -= OnDropTargetPreviewDragLeave;
			dropTarget.PreviewDrop -= OnDropTargetPreviewDrop;
		}

		/// <summary>
		/// Effects are set first so the cursor reflects validity. The adorner is then placed at the
		/// pointer, and EnterDropMode's result feeds the propagation decision.
		/// </summary>
		protected virtual void OnDropTargetPreviewDragEnter(object sender, DragEventArgs e)
		{
			bool isHandled;
			UpdateDropEffects(e);
			var mousePos = e.GetPosition((IInputElement)sender);
			CreatePreviewAdorner((FrameworkElement)sender, e.Data, mousePos);
			isHandled = ((IDropTargetAdvisor)DropTargetAdvisor).EnterDropMode(e.Data);
			e.Handled = IsDropEventHandled(isHandled);
		}

		protected virtual void OnDropTargetPreviewDragOver(object sender, DragEventArgs e)
		{
			UpdateDropEffects(e);
			PositionAdorner(e.GetPosition((IInputElement)sender));
			// In Default mode, Handled follows data validity, not an advisor call; AlwaysPropagate
			// leaves Handled untouched.
			if (DropEventsPropagationMode == DropEventsPropagationMode.Default)
				e.Handled = ((IDropTargetAdvisor)DropTargetAdvisor).IsValidDataObject(e.Data);
			else if (DropEventsPropagationMode == DropEventsPropagationMode.NeverPropagate)
				e.Handled = true;
		}

		protected virtual void OnDropTargetPreviewDragLeave(object sender, DragEventArgs e)
		{
			bool isHandled;
			UpdateDropEffects(e);
			RemovePreviewAdorner();
			isHandled = ((IDropTargetAdvisor)DropTargetAdvisor).LeaveDropMode();
			e.Handled = IsDropEventHandled(isHandled);
		}

		/// <summary>
		/// CompleteDrop's result alone decides Handled; LeaveDropMode runs afterwards so the
		/// advisor always exits drop mode, and its result is ignored.
		/// </summary>
		protected virtual void OnDropTargetPreviewDrop(object sender, DragEventArgs e)
		{
			bool isHandled;
			UpdateDropEffects(e);
			RemovePreviewAdorner();
			isHandled = ((IDropTargetAdvisor)DropTargetAdvisor).CompleteDrop(e.Data);
			((IDropTargetAdvisor)DropTargetAdvisor).LeaveDropMode();
			e.Handled = IsDropEventHandled(isHandled);
		}

		/// <summary>
		/// For valid data with both Move and Copy allowed, holding Ctrl gives Copy and otherwise
		/// Move. With only one allowed, e.Effects is left unchanged. With neither allowed, or with
		/// invalid data, the effect is None.
		/// </summary>
		protected virtual void UpdateDropEffects(DragEventArgs e)
		{
			if (((IDropTargetAdvisor)DropTargetAdvisor).IsValidDataObject(e.Data))
			{
				bool canMove = (e.AllowedEffects & DragDropEffects.Move) != 0;
				bool canCopy = (e.AllowedEffects & DragDropEffects.Copy) != 0;
				if (canMove && canCopy)
					e.Effects = (e.KeyStates & DragDropKeyStates.ControlKey) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
				else if (!canMove && !canCopy)
					e.Effects = DragDropEffects.None;
			}
			else
				e.Effects = DragDropEffects.None;
		}

		/// <summary>
		/// At most one adorner exists at a time; it is skipped when the chosen feedback element is
		/// null. It is positioned before being added to the adorner layer of the advisor's drop
		/// target.
		/// </summary>
		protected void CreatePreviewAdorner(FrameworkElement adornedElt, IDataObject data, Point mousePos)
		{
			FrameworkElement content;
			IDropTargetAdvisor advisor;
			if (mDropPreviewAdorner != null) return;
			advisor = (IDropTargetAdvisor)DropTargetAdvisor;
			content = advisor.IsValidDataObject(data) ? advisor.DropFeedbackForValidData : advisor.DropFeedbackForInvalidData;
			if (content == null) return;
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(advisor.DropTarget);
			mDropPreviewAdorner = new FrameworkElementAdorner(content, adornedElt);
			PositionAdorner(mousePos);
			layer.Add(mDropPreviewAdorner);
		}

		/// <summary>
		/// Places the adorner 5 units right of and above the pointer; at (40,60) with ActualHeight
		/// 20 it goes to (45,35). Before its first layout the height is 0, and later DragOver calls
		/// correct this.
		/// </summary>
		protected virtual void PositionAdorner(Point pos)
		{
			if (mDropPreviewAdorner == null) return;
			mDropPreviewAdorner.PositionX = pos.X + 5;
			mDropPreviewAdorner.PositionY = pos.Y - mDropPreviewAdorner.ActualHeight - 5;
			mDropPreviewAdorner.InvalidateArrange();
		}

		protected void RemovePreviewAdorner()
		{
			if (mDropPreviewAdorner == null) return;
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(((IDropTargetAdvisor)DropTargetAdvisor).DropTarget);
			layer.Remove(mDropPreviewAdorner);
			// Disconnecting the child releases the feedback element so a later drag can adorn with
			// it again.
			mDropPreviewAdorner.DisconnectChild();
			mDropPreviewAdorner = null;
		}
		#endregion

		/// <summary>
		/// NeverPropagate always marks the event handled, and AlwaysPropagate never does. Default
		/// and any other value pass the advisor's own result through.
		/// </summary>
		protected bool IsDropEventHandled(bool isHandled)
		{
			if (DropEventsPropagationMode == DropEventsPropagationMode.NeverPropagate)
				return true;
			switch (DropEventsPropagationMode)
			{
				case DropEventsPropagationMode.AlwaysPropagate:
					return false;
				case DropEventsPropagationMode.Default:
				default:
					return isHandled;
			}
		}
	}
	#endregion
}
