/*
 * Extends the WPF TreeView with ten Brush-typed dependency properties so that styles, templates or
 * bindings can supply colours for the tree's visuals. Each property is registered once in a static
 * field at type initialization and exposed through a CLR wrapper that only forwards to GetValue or
 * SetValue. The class stores these values but draws nothing and reads none of them itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LocalManagement.Controls
{
	public class TreeViewEx : TreeView
	{
		/// <summary>
		/// The registered name comes from ResourceStrings.ResourceLookup.GetResource at type
		/// initialization. Every registration here uses the same owner type, so each lookup must
		/// return a distinct name, or the second Register call throws and the type fails to load.
		/// The null default means an unset brush reads back as null rather than inheriting one.
		/// </summary>
		public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35710), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty PathBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35344), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty FontBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35732), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		/// <summary>
		/// The mouse-over brushes are plain stored values, and this class switches nothing on
		/// hover; any state change has to come from a style or trigger that reads them.
		/// </summary>
		public static readonly DependencyProperty FontMouseOverBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35754), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty NumberBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35794), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35820), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty FuncBtnBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35852), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty FuncBtnFontBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35880), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty FuncBtnMouseOverBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35916), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		public static readonly DependencyProperty FuncBtnFontMouseOverBrushProperty = DependencyProperty.Register(ResourceStrings.ResourceLookup.GetResource(35962), typeof(Brush), typeof(TreeViewEx), new PropertyMetadata(null));

		/// <summary>
		/// WPF's XAML loader and binding engine call SetValue and GetValue directly, skipping this
		/// wrapper, so logic added to these accessors would not run for values set that way.
		/// </summary>
		public Brush LineBrush
		{
			get
			{
				// The cast succeeds for null, which is what an unset property returns given the
				// null default.
				return (Brush)GetValue(LineBrushProperty);
			}
			set
			{
				SetValue(LineBrushProperty, value);
			}
		}

		public Brush PathBrush
		{
			get
			{
				return (Brush)GetValue(PathBrushProperty);
			}
			set
			{
				SetValue(PathBrushProperty, value);
			}
		}

		public Brush FontBrush
		{
			get
			{
				return (Brush)GetValue(FontBrushProperty);
			}
			set
			{
				SetValue(FontBrushProperty, value);
			}
		}

		public Brush FontMouseOverBrush
		{
			get
			{
				return (Brush)GetValue(FontMouseOverBrushProperty);
			}
			set
			{
				SetValue(FontMouseOverBrushProperty, value);
			}
		}

		public Brush NumberBrush
		{
			get
			{
				return (Brush)GetValue(NumberBrushProperty);
			}
			set
			{
				SetValue(NumberBrushProperty, value);
			}
		}

		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// The four FuncBtn properties follow the same pattern as the ones above: null by default,
		/// with no coercion or change callback.
		/// </summary>
		public Brush FuncBtnBrush
		{
			get
			{
				return (Brush)GetValue(FuncBtnBrushProperty);
			}
			set
			{
				SetValue(FuncBtnBrushProperty, value);
			}
		}

		public Brush FuncBtnFontBrush
		{
			get
			{
				return (Brush)GetValue(FuncBtnFontBrushProperty);
			}
			set
			{
				SetValue(FuncBtnFontBrushProperty, value);
			}
		}

		public Brush FuncBtnMouseOverBrush
		{
			get
			{
				return (Brush)GetValue(FuncBtnMouseOverBrushProperty);
			}
			set
			{
				SetValue(FuncBtnMouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// Like the other wrappers, this setter performs no validation: any Brush, or null, is
		/// stored as given.
		/// </summary>
		public Brush FuncBtnFontMouseOverBrush
		{
			get
			{
				return (Brush)GetValue(FuncBtnFontMouseOverBrushProperty);
			}
			set
			{
				SetValue(FuncBtnFontMouseOverBrushProperty, value);
			}
		}
	}
}
