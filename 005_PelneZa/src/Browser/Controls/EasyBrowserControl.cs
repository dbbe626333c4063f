/*
 * A templated WPF control that keeps a URL, an optional script and a hardware-acceleration flag as
 * dependency properties and drives a kernel from them. When the kernel reports it is initialized,
 * the control navigates to Url and then injects Script. NavigateTo repeats the navigation on
 * demand.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Browser.Controls
{
    [TemplatePart(Name = "Part_ReplaceButton", Type = typeof(Button))]
    public partial class EasyBrowserControl : Control
    {
        public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
        public object Script { get => GetValue(ScriptProperty); set => SetValue(ScriptProperty, value); }
        public bool HardwareAccelerated { get => (bool)GetValue(HardwareAcceleratedProperty); set => SetValue(HardwareAcceleratedProperty, value); }

        public static readonly DependencyProperty UrlProperty
            = DependencyProperty.Register("Url", typeof(string), typeof(EasyBrowserControl),
                new PropertyMetadata(string.Empty, (s, e) =>
                {

                }));

        public static readonly DependencyProperty ScriptProperty
            = DependencyProperty.Register("Script", typeof(object), typeof(EasyBrowserControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Defaults to true, whereas the Kernel bool constructor defaults to false.
        /// </summary>
        public static readonly DependencyProperty HardwareAcceleratedProperty
            = DependencyProperty.Register("HardwareAccelerated", typeof(bool), typeof(EasyBrowserControl),
                new PropertyMetadata(true));

        static EasyBrowserControl()
        {
            // Points the default style key at this type, so the theme style for EasyBrowserControl
            // supplies its template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EasyBrowserControl), new FrameworkPropertyMetadata(typeof(EasyBrowserControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public void ApplyBindings()
        {

        }

        private void OnBrowserInitialized()
        {
            // A null or empty Url skips navigation, and a null Script skips injection. When both
            // are set, the script is injected after navigation has been requested.
            if (!string.IsNullOrEmpty(Url))
            {
                LocalKernel.Navigate(Url);
            }

            if (Script != null)
            {
                LocalKernel.InjectScript(Script);
            }

        }


        public void NavigateTo()
        {
            // Does nothing while Url is null or empty.
            if (!string.IsNullOrEmpty(Url))
            {
                LocalKernel.Navigate(Url);
            }
        }


    }
}
