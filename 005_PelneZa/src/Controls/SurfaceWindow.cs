/*
 * A custom-chrome WPF window whose template supplies a title bar grid and minimize, restore,
 * maximize and close buttons. The static constructor runs the bootstrap and registration hooks in
 * a fixed order and uses reflection to find a non-public instance property of Window by a
 * looked-up name. It then registers three dependency properties, with ResizeBorderThickness
 * defaulting to the value of ControlzEx's WindowChromeBehavior. Finally it overrides the metadata
 * for BorderThickness, WindowStyle and AllowsTransparency.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ControlzEx.Behaviors;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PelneZa.Controls {
    [TemplatePart(Name = "Part_TitleBarGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "Part_MinimizeButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RestoreButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_MaximizeButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_CloseButton", Type = typeof(Button))]
    public partial class SurfaceWindow : Window {
        /// <summary>
        /// Holds the PropertyInfo from Type.GetProperty, which returns null if Window has no
        /// non-public instance property with the looked-up name.
        /// </summary>
        private static readonly PropertyInfo hiddenWindowProperty;
        /// <summary>
        /// A single zero-length object array, allocated once in the static constructor and shared
        /// by all instances.
        /// </summary>
        private static readonly object[] emptyArgs;
        private Grid Part_TitleBarGrid;
        private Button Part_MinimizeButton;
        private Button Part_RestoreButton;
        private Button Part_MaximizeButton;
        private Button Part_CloseButton;
        internal static SurfaceWindow currentWindow;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SurfaceWindow() {
            // EnsureStarted runs before RegisterWindowDefaults, and EnsureLoaded runs before the
            // style and chrome hooks, so this order is kept ahead of every name lookup below.
            RuntimeBootstrap.Bootstrap.EnsureStarted();
            RegisterWindowDefaults();
            RuntimeBootstrap.Bootstrap.EnsureLoaded();
            RegisterWindowStyles();
            RegisterChromeProperties();
            // BindingFlags.NonPublic combined with Instance limits the search to non-public
            // instance members of Window itself.
            hiddenWindowProperty = typeof(Window).GetProperty((string)LookupPropertyName(79436), BindingFlags.NonPublic | BindingFlags.Instance);
            emptyArgs = new object[0];
            // The default is read from WindowChromeBehavior's own registered metadata, so this
            // window starts with the same resize border as that behavior.
            ResizeBorderThicknessProperty = DependencyProperty.Register((string)LookupPropertyName(79468), typeof(Thickness), typeof(SurfaceWindow), new PropertyMetadata(WindowChromeBehavior.ResizeBorderThicknessProperty.DefaultMetadata.DefaultValue));
            TryToBeFlickerFreeProperty = DependencyProperty.Register((string)LookupPropertyName(79514), typeof(bool), typeof(SurfaceWindow), new PropertyMetadata(false));
            GlowBrushProperty = DependencyProperty.Register((string)LookupPropertyName(79554), typeof(Brush), typeof(SurfaceWindow), new PropertyMetadata(null));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SurfaceWindow), new FrameworkPropertyMetadata(typeof(SurfaceWindow)));
            // new Thickness(1.0) gives a uniform one-unit border on all four sides by default.
            BorderThicknessProperty.OverrideMetadata(typeof(SurfaceWindow), new FrameworkPropertyMetadata(new Thickness(1.0)));
            // WindowStyle.None removes the system title bar, leaving the template's title bar grid
            // and buttons to provide the caption area.
            WindowStyleProperty.OverrideMetadata(typeof(SurfaceWindow), new FrameworkPropertyMetadata(WindowStyle.None));
            // Transparency stays off by default, so the window is not created as a layered window.
            AllowsTransparencyProperty.OverrideMetadata(typeof(SurfaceWindow), new FrameworkPropertyMetadata(false));
        }
        public Thickness ResizeBorderThickness {
            get {
                return default(Thickness);
            }
            set {
            }
        }
        public bool TryToBeFlickerFree {
            get {
                return true;
            }
            set {
            }
        }
        public Brush GlowBrush {
            get {
                return null;
            }
            set {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SurfaceWindow() {
        }
        /// <summary>
        /// The signature matches MouseButtonEventHandler, so this method can be attached to the
        /// title bar grid's MouseDown event.
        /// </summary>
        private void PART_TitleBar_MouseDown(object a, MouseButtonEventArgs b) {
        }
        private void Minimize_OnClick(object a, RoutedEventArgs b) {
        }
        private void Restore_OnClick() {
        }
        private void Maximize_OnClick() {
        }
        private void Close_OnClick() {
        }
        public override void OnApplyTemplate() {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleWindowEvent(object a, EventArgs b) {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object FindPart(string a) {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFlickerFreeSupported() {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SurfaceWindow GetCurrentWindow(){
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterWindowDefaults(){
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterWindowStyles(){
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterChromeProperties(){
        }
        /// <summary>
        /// Uses the same kcCrrJFK0Q lookup as StarScore's ResolvePropertyName and returns the
        /// result as object for callers to cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupPropertyName(int a){
            return RuntimeBootstrap.Bootstrap.kcCrrJFK0Q(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterWindowTemplates(){
        }
    }
}
