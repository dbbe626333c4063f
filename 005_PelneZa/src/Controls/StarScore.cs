/*
 * A star-rating control built on RangeBase, whose template supplies a background grid, a mouse
 * grid and two star panels. The static constructor first runs
 * RuntimeBootstrap.Bootstrap.EnsureStarted and three static hooks, then registers the dependency
 * properties and the MouseMoveShowNewValue routed event, and finally points the default style key
 * at this type. Each property and event name comes from RuntimeBootstrap.Bootstrap.kcCrrJFK0Q,
 * either called directly or through ResolvePropertyName. Because these static fields are set when
 * the type is first used, they are ready before any instance or template exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace PelneZa.Controls
{
    [TemplatePart(Name = "PART_BackgroundGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_NormalStarPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_BrightStarPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_MouseGrid", Type = typeof(Grid))]
    public partial class StarScore : RangeBase
    {
        /// <summary>
        /// Registered in the static constructor as a bubbling event, so handlers on ancestor
        /// elements also receive it.
        /// </summary>
        public static readonly RoutedEvent MouseMoveShowNewValueEvent;
        /// <summary>
        /// Template part found under the name PART_BackgroundGrid, as declared in the TemplatePart
        /// attributes on the class.
        /// </summary>
        private Grid backgroundGrid;
        /// <summary>
        /// Template part found under the name PART_MouseGrid.
        /// </summary>
        private Grid mouseGrid;
        /// <summary>
        /// Template part found under the name PART_NormalStarPanel.
        /// </summary>
        private StackPanel normalStarPanel;
        /// <summary>
        /// Template part found under the name PART_BrightStarPanel.
        /// </summary>
        private StackPanel brightStarPanel;
        private static StarScore defaultStarScore;

        #region Constructors / Destructors

        /// <summary>
        /// Registers the dependency properties and the routed event of the <see cref="T:PelneZa.Controls.StarScore" /> class.
        /// </summary>
        static StarScore() {
            // Runs before any name lookup below, so the bootstrap is started before kcCrrJFK0Q or
            // ResolvePropertyName is first called.
            RuntimeBootstrap.Bootstrap.EnsureStarted();
            RuntimeBootstrap.Bootstrap.gEerlAFD91();
            // These three static hooks run in this fixed order, after the bootstrap calls and
            // before any property is registered.
            InitializeStarScore();
            RegisterStarStyles();
            RegisterStarPanels();
            // The name string comes from a lookup keyed by a number, and the null default means
            // PathData starts unset.
            PathDataProperty = DependencyProperty.Register(RuntimeBootstrap.Bootstrap.kcCrrJFK0Q(78518), typeof(object), typeof(StarScore), new PropertyMetadata((object)null));
            FillProperty = DependencyProperty.Register(RuntimeBootstrap.Bootstrap.kcCrrJFK0Q(11666), typeof(Brush), typeof(StarScore), new PropertyMetadata((object)null));
            // ResolvePropertyName returns object, so the cast to string is needed because Register
            // takes a string name.
            MouseOverFillProperty = DependencyProperty.Register((string)ResolvePropertyName(79274), typeof(Brush), typeof(StarScore), new PropertyMetadata((object)null));
            // The default is written as 0.0 because WPF requires the metadata default to match the
            // registered type, and an int 0 boxed for a double property would throw.
            PathWidthProperty = DependencyProperty.Register((string)ResolvePropertyName(78538), typeof(double), typeof(StarScore), new PropertyMetadata(0.0));
            PathHeightProperty = DependencyProperty.Register(RuntimeBootstrap.Bootstrap.kcCrrJFK0Q(78560), typeof(double), typeof(StarScore), new PropertyMetadata(0.0));
            // With Stretch.None as the default, a star path keeps its own size unless a style sets
            // another value.
            StretchProperty = DependencyProperty.Register((string)ResolvePropertyName(79038), typeof(Stretch), typeof(StarScore), new PropertyMetadata(Stretch.None));
            // Registered as int with a default of 0, so a fresh control reports zero stars until a
            // style or binding sets a count.
            StarCountProperty = DependencyProperty.Register((string)ResolvePropertyName(79078), typeof(int), typeof(StarScore), new PropertyMetadata(0));
            // Defaults to false, so the control accepts user input unless a caller marks it
            // read-only.
            IsReadOnlyProperty = DependencyProperty.Register((string)ResolvePropertyName(79138), typeof(bool), typeof(StarScore), new PropertyMetadata(false));
            StarPaddingProperty = DependencyProperty.Register((string)ResolvePropertyName(79162), typeof(int), typeof(StarScore), new PropertyMetadata(0));
            // The handler type carries old and new values as object, so a listener receives the
            // value without a cast to double.
            MouseMoveShowNewValueEvent = EventManager.RegisterRoutedEvent((string)ResolvePropertyName(79304), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(StarScore));
            // Makes WPF look up the theme style keyed by the StarScore type instead of inheriting
            // the RangeBase style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StarScore), new FrameworkPropertyMetadata(typeof(StarScore)));
        }
        /// <summary>
        /// 创建一个 System.Windows.Controls.Primitives.RangeBase 类的新实例。
        /// </summary>
        public StarScore()
        {
        }

        #endregion Constructors / Destructors
        #region Properties

        /// <summary>
        /// Gets or sets the SVG data of the star.
        /// </summary>
        public object PathData {
            get {
                return null;
            }
            set {
            }
        }
        
        /// <summary>
        /// Fill contains information what fill property of a star need to draw.
        /// </summary>
        public Brush Fill {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// MouseOverFill contains information what fill property of a star need to draw.
        /// </summary>
        public Brush MouseOverFill {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// PathWidth contains information about star width
        /// </summary>
        public double PathWidth {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// PathHeight contains information about star height
        /// </summary>
        public double PathHeight {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Stretch contains information about how to stretch the star width and height
        /// </summary>
        public Stretch Stretch {
            get {
                return default(Stretch);
            }
            set {
            }
        }

        /// <summary>
        /// StarCount contains information about the StarScore need to have how many star
        /// </summary>
        public int StarCount {
            get {
                return 0;
            }
            set {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether control value could be changed by users.
        /// </summary>
        public bool IsReadOnly {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// StarPadding contains the padding need to the star
        /// </summary>
        public int StarPadding {
            get {
                return 0;
            }
            set {
            }
        }
        
        #endregion Properties
        #region Public Events

        public event RoutedEventHandler MouseMoveShowNewValue {
            add {
            }
            remove {
            }
        }

        #endregion Public Events
        #region Public Methods

        protected override void OnMouseMove(MouseEventArgs e) {
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
        }
        protected override void OnValueChanged(double oldValue, double newValue) {
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// WPF calls this each time a template is applied, which is the point where the PART_
        /// elements named on the class can be looked up.
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

		#endregion Public Methods

		#region Private Methods

		private void PART_BackgroundGrid_SizeChanged() {
        }
        private void Measure(bool isSetDefault = false)
        {
        }
        private double StarWidth()
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeStarScore(){
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterStarStyles(){
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterStarPanels(){
        }
        /// <summary>
        /// Thin wrapper over kcCrrJFK0Q that returns the looked-up name as object, so every caller
        /// casts it to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolvePropertyName(int a){
            return RuntimeBootstrap.Bootstrap.kcCrrJFK0Q(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanHandleInput(){
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StarScore GetDefaultStarScore(){
            return null;
        }
        #endregion Private Methods
    }
}
