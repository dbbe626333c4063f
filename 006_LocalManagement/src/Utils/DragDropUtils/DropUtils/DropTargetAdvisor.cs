/*
 * Exposes a drop target element, two feedback elements and three commands as bindable dependency
 * properties, and answers drag-and-drop questions through IDropTargetAdvisor by delegating to
 * those commands. Each interface method runs its bound command only when CanExecute allows it, and
 * returns whether the command ran. Whether data is valid to drop is decided solely by the
 * CompleteDrop command. Assigning DropTarget raises DropTargetChanged so listeners can react to a
 * new target.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LocalManagement.Utils.DragDropUtils.DropUtils
{
    /// <summary>
    /// Deriving from Freezable obliges the class to supply CreateInstanceCore, implemented further
    /// down.
    /// </summary>
    public class DropTargetAdvisor : Freezable, IDropTargetAdvisor
    {
        #region Attached Dependency Properties

        /// <summary>
        /// Only this property registers a change callback, so only a new DropTarget raises
        /// DropTargetChanged; changes to the feedback or command properties notify nobody.
        /// </summary>
        public static readonly DependencyProperty DropTargetProperty
           = DependencyProperty.Register("DropTarget", typeof(FrameworkElement), typeof(DropTargetAdvisor), new PropertyMetadata(OnDropTargetChanged));

        public static readonly DependencyProperty DropFeedbackForValidDataProperty
            = DependencyProperty.Register("DropFeedbackForValidData", typeof(FrameworkElement), typeof(DropTargetAdvisor));

        public static readonly DependencyProperty DropFeedbackForInvalidDataProperty
            = DependencyProperty.Register("DropFeedbackForInvalidData", typeof(FrameworkElement), typeof(DropTargetAdvisor));

        public static readonly DependencyProperty EnterDropModeProperty
            = DependencyProperty.Register("EnterDropMode", typeof(ICommand), typeof(DropTargetAdvisor));

        public static readonly DependencyProperty LeaveDropModeProperty
            = DependencyProperty.Register("LeaveDropMode", typeof(ICommand), typeof(DropTargetAdvisor));

        public static readonly DependencyProperty CompleteDropProperty
            = DependencyProperty.Register("CompleteDrop", typeof(ICommand), typeof(DropTargetAdvisor));

        public FrameworkElement DropTarget
        {
            get { return (FrameworkElement)GetValue(DropTargetProperty); }
            set { SetValue(DropTargetProperty, value); }
        }

        public FrameworkElement DropFeedbackForValidData
        {
            get { return (FrameworkElement)GetValue(DropFeedbackForValidDataProperty); }
            set { SetValue(DropFeedbackForValidDataProperty, value); }
        }

        public FrameworkElement DropFeedbackForInvalidData
        {
            get { return (FrameworkElement)GetValue(DropFeedbackForInvalidDataProperty); }
            set { SetValue(DropFeedbackForInvalidDataProperty, value); }
        }

        public ICommand EnterDropMode
        {
            get { return (ICommand)GetValue(EnterDropModeProperty); }
            set { SetValue(EnterDropModeProperty, value); }
        }

        public ICommand LeaveDropMode
        {
            get { return (ICommand)GetValue(LeaveDropModeProperty); }
            set { SetValue(LeaveDropModeProperty, value); }
        }

        public ICommand CompleteDrop
        {
            get { return (ICommand)GetValue(CompleteDropProperty); }
            set { SetValue(CompleteDropProperty, value); }
        }

        #endregion

        /// <summary>
        /// Occurs when the bound drop target has changed.
        /// </summary>
        public event EventHandler DropTargetChanged;

        /// <summary>
        /// Static dependency property callback that forwards to the instance method; the cast
        /// relies on the property being registered with DropTargetAdvisor as owner.
        /// </summary>
        private static void OnDropTargetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as DropTargetAdvisor).OnDropTargetChanged();
        }

        /// <summary>
        /// Determines whether the advisor will accept drops for the specified data object.
        /// </summary>
        public bool IsValidDataObject(IDataObject obj)
        {
            // With no CompleteDrop command bound, every data object is rejected; otherwise the
            // command's CanExecute with the data object as parameter decides.
            var command = CompleteDrop;
            return command != null && command.CanExecute(obj);
        }

        bool IDropTargetAdvisor.EnterDropMode(IDataObject obj)
        {
            // Returns false both when no command is bound and when CanExecute refuses, so the
            // caller cannot tell those two cases apart.
            var command = EnterDropMode;
            if (command != null && command.CanExecute(obj))
            {
                command.Execute(obj);
                return true;
            }

            return false;
        }

        bool IDropTargetAdvisor.LeaveDropMode()
        {
            var command = LeaveDropMode;
            // Leaving drop mode carries no data object, so null is the parameter for both
            // CanExecute and Execute.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
                return true;
            }

            return false;
        }

        bool IDropTargetAdvisor.CompleteDrop(IDataObject obj)
        {
            // Reusing IsValidDataObject means a drop completes exactly when the same CanExecute
            // check that judged validity passes.
            if (IsValidDataObject(obj))
            {
                CompleteDrop.Execute(obj);
                return true;
            }

            return false;
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable calls this when it needs a fresh instance, for example while cloning.
            return new DropTargetAdvisor();
        }

        #region Utility methods

        private void OnDropTargetChanged()
        {
            // Copying the delegate to a local before the null check keeps an unsubscribe on
            // another thread from nulling it between check and call.
            EventHandler handler = DropTargetChanged;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        #endregion
    }
}
