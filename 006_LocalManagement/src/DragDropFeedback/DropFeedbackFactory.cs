/*
 * Creates a drop feedback view whose icon, text and operation text stay one-way bound to the
 * same-named properties of the given drag object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LocalManagement.Utils.DragDropUtils;

namespace DragDropFeedback
{
    internal abstract class DropFeedbackFactory
    {
        /// <summary>
        /// The binding paths are resolved by name at runtime, so any dragInfo object that exposes
        /// Icon, Text and OperationText can be passed in.
        /// </summary>
        public static FrameworkElement CreateFeedbackView(object dragInfo)
        {
            var view = new GeneralDropFeedbackView();
            // OneWay lets the view follow source updates without ever writing back to the drag
            // object.
            view.SetBinding(GeneralDropFeedbackView.DropFeedbackIconProperty, new Binding("Icon")
            {
                Source = dragInfo,
                Mode = BindingMode.OneWay
            });
            view.SetBinding(GeneralDropFeedbackView.DropFeedbackTextProperty, new Binding("Text")
            {
                Source = dragInfo,
                Mode = BindingMode.OneWay
            });
            view.SetBinding(GeneralDropFeedbackView.DropFeedbackOperationTextProperty, new Binding("OperationText")
            {
                Source = dragInfo,
                Mode = BindingMode.OneWay
            });
            return view;
        }
    }
}
