/*
 * Tracks popup windows opened from IPopup objects and the host windows they sit over, so that each
 * popup is shown once, placed next to other popups and closed together with its children.
 * ShowDialogWindow picks a host window and sets the attach target. It then builds a window sized
 * by the popup, positions it, records it in both static maps and shows it modally. CloseDialog and
 * the Closed handler clear both maps and close the windows of child popups. OpenerWindows maps
 * each open popup to its own window, and WindowMapper maps a host window to the popups opened over
 * it.
 */
using PelneZa.Extensions;
using PelneZa.Utils;
using RalriLia.Core.ViewModels;
using Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PopupManagement
{
    /// <summary>
    /// Popup的基类
    /// </summary>
    internal abstract class PopupRegistry
    {
        //记录当前Popup，防止重复出现
        private static readonly Dictionary<IPopup, Window> OpenerWindows = new Dictionary<IPopup, Window>();

        /// <summary>
        /// Maps a host window to the popups registered over it; ShowDialogWindow and SetChildWindow
        /// fill it, and PopupHostWindow reads it the other way round, from popup to host.
        /// </summary>
        private static readonly DictionaryOfList<Window, IPopup> WindowMapper =
            new DictionaryOfList<Window, IPopup>(false);

        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="sender"></param>
        public static void ShowPopup(object sender)
        {
            var target = sender as Button;
            // Popup windows carry their IPopup as DataContext, so this finds the window of the
            // popup the button is bound to; HidePopup and GetAllPopup use the same lookup.
            var openWin = OpenerWindows.Values.ToList().FirstOrDefault(w => w.DataContext==target?.DataContext);
            if (openWin!=null)
            {
                openWin.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// 最大化
        /// </summary>
        /// <param name="sender"></param>
        public static void HidePopup(object sender)
        {
            var target = sender as Button;
            var openWin = OpenerWindows.Values.ToList().FirstOrDefault(w => w.DataContext == target?.DataContext);
            if (openWin != null)
            {
                // A maximized window goes back to Normal and any other state, Minimized included,
                // becomes Maximized; then every popup registered over that window hides its drop.
                openWin.WindowState = openWin.WindowState == WindowState.Maximized
                    ? WindowState.Normal
                    : WindowState.Maximized;
                GetAllPopup(target?.DataContext??null)?.ForEach(p=>p.HideDrop());
            }
        }

        public static List<IPopup> GetAllPopup(object target)
        {
            // Returns the popups registered over the open popup window whose DataContext is
            // target, or null when no open popup window has that DataContext.
            var openWin = OpenerWindows.Values.ToList().FirstOrDefault(w => w.DataContext == target);
            if (openWin != null)
            {
                return WindowMapper.SafeGetValue(openWin);
            }
            return null;
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="popup"></param>
        /// <param name="isLastOpen">是否需要记住上次打开位置</param>
        /// <param name="parentWindow"></param>
        public static void ShowDialogWindow(IPopup popup, bool isLastOpen=false,Window parentWindow=null)
        {
            //已经打开则重新激活
            if (OpenerWindows.TryGetValue(popup, out var w))
            {
                // The popup is already open, so its window is brought forward instead of a second
                // one being made, and any attach target is dropped.
                w.GlobalActivate();
                if (popup.Attached.HasValue && popup.Attached.Value) popup.HideDrop();
                popup.AttachedTo = null;
                return;
            }
            Window windowRef;
            // The host is the given parent window, or else the first application window with a
            // non-null DataContext.
            var hWin = GetActiveWindow(parentWindow);
            if (popup.DataContext is ViewModelBase vb)
            {
                vb.ParentWindow = hWin;
            }

            // An attached popup joins the attached popup with the largest Area among those
            // registered over the host; it joins the host's DataContext when there is none or when
            // that popup is this one.
            if (popup.Attached.HasValue&&popup.Attached.Value)
            {
                var attached = (GetAllPopup(hWin.DataContext) ?? new List<IPopup>())
                    .Where(p => p.Attached.HasValue && p.Attached.Value)
                    .OrderByDescending(p => p.Area).FirstOrDefault();
                if (attached != null && attached != popup)
                {
                    popup.AttachedTo = attached;
                }
                else
                {
                    popup.AttachedTo = hWin.DataContext;
                }
                
            }

            //创建新窗体
            windowRef = CreateFormWindow(popup, isLastOpen);

            // The opener used for positioning is the open popup with the largest Area, skipping
            // any that is a window-state view model whose state is not Normal. It falls back to
            // the new popup itself, which is not in WindowMapper yet, so PositionWin then places
            // it against the host window.
            var openers = OpenerWindows.Keys.ToList().Where(p =>
                !(p is IWindowStateViewModel wm) || wm.WindowState == WindowState.Normal).OrderByDescending(p=>p.Area).FirstOrDefault()??popup;

            // A remembered position is kept; positioning runs only when there is none to reuse.
            if (!isLastOpen || double.IsNaN(windowRef.Left) || double.IsNaN(windowRef.Top))
                PositionWin(windowRef, hWin, openers);
            // Registered before ShowDialog because that call blocks until the window closes;
            // Win_Closed removes the entry.
            OpenerWindows[popup] = windowRef;
            // The popup and all of its children are mapped to the host so that GetAllPopup and
            // PopupHostWindow can find them.
            var childPopups = popup.GetAllChild();
            childPopups.Add(popup);
            foreach (var c in childPopups)
            {
                WindowMapper.Add(hWin, c);
            }
            windowRef.ShowDialog();
        }

        private static void PositionWin(Window target,Window body,IPopup opener)
        {
            var defaultMargin = 20;
            if (opener == null)
            {
                // With defaultMargin 20 the offsets are 5.5 across and -18 down. For example, a
                // body at Left 0 and Width 1000 with a target Width of 400 gives Left 5.5 + 290 =
                // 295.5, and the target sits a third of the spare height down.
                target.Left = body.Left + (defaultMargin - 9) / 2d + (body.Width - defaultMargin - target.Width) / 2d;
                target.Top = body.Top + (defaultMargin - 38) + (body.Height - defaultMargin - target.Height) / 3d;
            }
            else
            {
                // target.Width was set from the new popup's Size, so this is the difference
                // between the two popups' widths. For example, host Left 100, opener Size 800 and
                // target 400 give Left 100 + 5.5 + 200 = 305.5.
                var sizeChanged = opener.Size - target.Width;
                // Centres horizontally on the opener's host window, or on body when the opener has
                // no host in WindowMapper yet.
                var host = PopupHostWindow(opener) ?? body;
                target.Left = host.Left + (defaultMargin - 9) / 2d + (sizeChanged) / 2d;
                var top = host.Top + (defaultMargin - 38);
                target.Top = top;
                // Height follows the content, so the vertical centring is applied once laid out.
                target.Loaded += (s, e) =>
                    target.Top = top + (opener.ActualHeight - target.ActualHeight) / 2d;
            }
        }

        private static Window GetActiveWindow(Window customActiveWindow)
        {
            var hWin = customActiveWindow ?? Application.Current.Windows.OfType<Window>()
                .FirstOrDefault(a => a.DataContext != null);
            return hWin;
        }

        private static double Left(IPopup open)
        {
            var host = PopupHostWindow(open);
            return host.Left;
        }

        private static double Top(IPopup open)
        {
            var host = PopupHostWindow(open);
            return host.Top;
        }

        public static Window PopupHostWindow(IPopup open)
        {
            // Reverse lookup that returns the host window open is registered under, or null.
            if (WindowMapper.TryGetValueKey(open, out var host))
            {
                return host;
            }

            return null;
        }

        public static void CloseDialog(object target)
        {
            // Accepts the popup itself, or an element whose parent window has a popup as its
            // DataContext.
            var popup = target as IPopup
                        ?? (target is FrameworkElement fw
                            ? fw.Parent.As<Window>()?.DataContext as IPopup : null);
            // Nothing happens for a popup that is not open.
            if (popup == null || OpenerWindows.TryGetValue(popup, out var win) == false) return;
            WindowMapper.RemoveValue(popup);
            var childPopups = popup.GetAllChild();
            childPopups.Add(popup);
            // The popup leaves OpenerWindows before the loop, so the loop closes only the windows
            // of its children and win is closed last; win's Closed handler then runs the same
            // removals again.
            OpenerWindows.Remove(popup);
            foreach (var c in childPopups)
            {
                if (OpenerWindows.TryGetValue(c, out var win1))
                {
                    win1.Close();
                }
            }

            win.Close();
            
        }

        private static Window CreateFormWindow(IPopup popup,bool lastOpen)
        {
            var win = new Window();
            // The owner is the host the popup is already mapped to, if any. A popup opened through
            // ShowDialogWindow is mapped only after this returns, so unless it was mapped before,
            // its window gets no owner and no icon.
            win.Owner = PopupHostWindow(popup);
            win.ShowInTaskbar = false;
            win.Icon = win.Owner?.Icon;
            win.Width = popup.Size;
            win.DataContext = popup;
            popup.WindowRef = win;
            win.Closed += Win_Closed; ;
            if (lastOpen)
            {
                // With lastOpen the position is bound to LastLeft and LastTop on the popup, which
                // is the DataContext; ShowDialogWindow skips positioning only when both bound
                // values are numbers.
                win.SetBinding(Window.LeftProperty, "LastLeft");
                win.SetBinding(Window.TopProperty, "LastTop");
            }
            // Width stays at popup.Size while height follows the content, which is why PositionWin
            // centres the window vertically only after Loaded.
            win.SizeToContent = SizeToContent.Height;
            return win;
        }

        private static void Win_Closed(object sender, EventArgs e)
        {
            if (sender is Window win && win.DataContext is IPopup popup)
            {
                // Saves the closing window's state on the popup's view model.
                if (popup.DataContext is IWindowStateViewModel vm)
                {
                    vm.WindowState = win.WindowState;
                }

                WindowMapper.RemoveValue(popup);
                var allChildren = popup.GetAllChild();
                // Removes the popup's registration, then closes the windows of any children still
                // open; each child's own Closed handler repeats this further down.
                OpenerWindows.Remove(popup);
                foreach (var c in allChildren)
                {
                    if (OpenerWindows.TryGetValue(c, out var win1))
                    {
                        win1.Close();
                    }
                }
            }
        }

        public static void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marks double clicks as handled so they stop bubbling at this control.
            e.Handled = true;
        }

        public static void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var target = sender as Border;
            // A press that starts inside a button's template is consumed and leaves the drop state
            // unchanged.
            if (e.OriginalSource is FrameworkElement fw && fw.TemplatedParent is Button)
            {
                e.Handled = true;
                return;
            }

            if ((target?.Parent as Window)?.DataContext is IPopup popup)
            {
                // Among the popups found through this popup's DataContext, the first IsDialog one
                // shows its drop and every other one hides its drop.
                var popups = GetAllPopup(popup.DataContext);
                var top = popups?.FirstOrDefault(p=>p.IsDialog);
                if (top != null)
                {
                    popups.ForEach(p =>
                    {
                        if(p!=top) p.HideDrop();
                    });
                    top.ShowDrop();
                }
            }
            // Left unhandled so the press keeps routing.
            e.Handled = false;
        }

        public static void SetChildWindow(Window window,Window owner)
        {
            // The child window closes with its owner, and its popup, if any, is mapped under the
            // owner so that PopupHostWindow can resolve it.
            owner.Closed += delegate
            {
                window.Close();
            };
            if (window.DataContext is IPopup popup)
            {
                WindowMapper.Add(owner, popup);
            }
        }
    }
}
