/*
 * Provides a lookless WPF browser control. It declares the named parts a control template should
 * supply: buttons and an address text box. It points its default style lookup at its own type and
 * registers three tunneling routed events, exposed as ordinary CLR events. Two argument classes
 * carry a favicon object and a title string on routed event routes.
 */
using DotNetBrowser.Browser;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RoutedEventArgs = System.Windows.RoutedEventArgs;

namespace PelneZa.Browser.Controls
{
    /// <summary>
    /// These attributes only tell tools and template authors which part names and types to provide;
    /// WPF does not check that an applied template actually contains them.
    /// </summary>
    [TemplatePart(Name = "Part_ShareButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_NavigationTextbox", Type = typeof(TextBox))]
    [TemplatePart(Name = "Part_CollectButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_ForwardButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RefreshButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_BackwardsButton", Type = typeof(Button))]
    public class BrowserControl : Control
    {
        /// <summary>
        /// Routed event identifiers are assigned once in the static constructor, so they exist
        /// before any instance adds a handler.
        /// </summary>
        public static readonly RoutedEvent NavigationChangedEvent;
        public static readonly RoutedEvent FaviconChangedEvent;
        public static readonly RoutedEvent TitleChangedEvent;

        /// <summary>
        /// Runs once for the type before first use, so the style key override and all three event
        /// registrations are in place before any instance or event accessor touches them.
        /// </summary>
        static BrowserControl()
        {
            // Without this override the control would inherit Control's default style and render
            // with no template; with it, WPF looks for a style keyed by BrowserControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrowserControl), new FrameworkPropertyMetadata(typeof(BrowserControl)));
            // Tunnel routing travels from the root element down to this control, so ancestors get
            // it first; registering a name twice for the same owner type throws.
            NavigationChangedEvent = EventManager.RegisterRoutedEvent("NavigationChanged", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(BrowserControl));
            FaviconChangedEvent = EventManager.RegisterRoutedEvent("FaviconChanged", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(BrowserControl));
            TitleChangedEvent = EventManager.RegisterRoutedEvent("TitleChanged", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(BrowserControl));
        }

        public BrowserControl()
        {

        }

        public BrowserControl(string url, object script = null)
        {

        }

        public BrowserControl(IBrowser browser)
        {

        }
        public override void OnApplyTemplate()
        {

        }

        public void ApplyBindings()
        {

        }

        #region Controles

        private void BackwardsButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RefreshButton_Click()
        {

        }

        private void ForwardButton_Click(object sender)
        {

        }

        private void ShareButtonButton_Click(string url)
        {

        }

        private void CollectButtonButton_Click(string url)
        {

        }

        private void BackwardChanged()
        {

        }

        private void ForwardChanged()
        {

        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void NavigationMenuButton_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void OnNavigationStarted(object e)
        {

        }

        private void OnNavigationFinished(object e)
        {

        }

        private void OnLoadFinished(object e)
        {

        }

        private void InitializeBrowser()
        {

        }

        private void LoadSettingsData()
        {

        }

        #endregion

        #region Events

        /// <summary>
        /// The accessors store handlers on the element, so both += and XAML attributes subscribe to
        /// the routed event.
        /// </summary>
        public event RoutedEventHandler NavigationChanged
        {
            add { AddHandler(NavigationChangedEvent, value); }
            remove { RemoveHandler(NavigationChangedEvent, value); }
        }
        public event RoutedEventHandler FaviconChanged
        {
            add { AddHandler(FaviconChangedEvent, value); }
            remove { RemoveHandler(FaviconChangedEvent, value); }
        }
        public event RoutedEventHandler TitleChanged
        {
            add { AddHandler(TitleChangedEvent, value); }
            remove { RemoveHandler(TitleChangedEvent, value); }
        }


        #endregion
    }

    /// <summary>
    /// The parameterless constructor leaves RoutedEvent unset, so a caller must assign it before
    /// RaiseEvent, which otherwise throws.
    /// </summary>
    public class FaviconEventArgs : RoutedEventArgs
    {
        public object Favicon { get; set; }
    }

    public class TitleEventArgs : RoutedEventArgs
    {
        public string Title { get; set; }
    }
}
