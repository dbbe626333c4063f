using System.Windows;
using System.Windows.Input;

namespace FirstPage
{
    public enum Keyboard
    {
        CunstomGlobalKeyboard
    }

    public static class KeyboardHelper
    {
        /// <summary>
        /// Hands the view's key presses to the view model's public KeyDown(object, KeyEventArgs),
        /// when it has one.
        /// </summary>
        public static void AddKeyboardHook(object viewModel, object view, Keyboard keyboard)
        {
            var element = view as UIElement;
            var method = viewModel?.GetType().GetMethod("KeyDown", new[] { typeof(object), typeof(KeyEventArgs) });
            if (element == null || method == null)
                return;
            element.PreviewKeyDown += (sender, e) => method.Invoke(viewModel, new object[] { sender, e });
        }
    }
}
