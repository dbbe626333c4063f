/*
 * Defines six attached Brush properties that XAML or code can set on any DependencyObject through
 * the paired static Get/Set accessors. The static constructor registers all of them, with each
 * name fetched by integer id through GetStringResource and each default value built by
 * MeshBuilder.Create(MeshBuilder.Vertices). Before registering, it runs the resource, loader and
 * settings setup helpers, so those run once before any property field is first read.
 */
using System.Windows.Media;
using System.Windows;

namespace LocalManagement.Controls;

public class TreeAttached : DependencyObject
{
	/// <summary>
	/// Assigned only in the static constructor, which the runtime completes before any accessor can
	/// read this field.
	/// </summary>
	public static readonly DependencyProperty LineBrushProperty;

	public static readonly DependencyProperty PathBrushProperty;

	public static readonly DependencyProperty FontBrushProperty;

	public static readonly DependencyProperty FontMouseOverBrushProperty;

	public static readonly DependencyProperty NumberBrushProperty;

	public static readonly DependencyProperty MouseOverBrushProperty;

	public static void SetLineBrush(DependencyObject target, Brush value)
	{
		target.SetValue(LineBrushProperty, value);
	}

	/// <summary>
	/// The cast holds because registration with typeof(Brush) makes SetValue reject values that are
	/// not Brush. A null Brush passes through as null.
	/// </summary>
	public static Brush GetLineBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(LineBrushProperty);
	}

	public static void SetPathBrush(DependencyObject target, Brush value)
	{
		target.SetValue(PathBrushProperty, value);
	}

	public static Brush GetPathBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(PathBrushProperty);
	}

	public static void SetFontBrush(DependencyObject target, Brush value)
	{
		target.SetValue(FontBrushProperty, value);
	}

	public static Brush GetFontBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(FontBrushProperty);
	}

	public static void SetFontMouseOverBrush(DependencyObject target, Brush value)
	{
		target.SetValue(FontMouseOverBrushProperty, value);
	}

	public static Brush GetFontMouseOverBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(FontMouseOverBrushProperty);
	}

	public static void SetNumberBrush(DependencyObject target, Brush value)
	{
		target.SetValue(NumberBrushProperty, value);
	}

	public static Brush GetNumberBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(NumberBrushProperty);
	}

	public static void SetMouseOverBrush(DependencyObject target, Brush value)
	{
		target.SetValue(MouseOverBrushProperty, value);
	}

	public static Brush GetMouseOverBrush(DependencyObject target)
	{
		return (Brush)target.GetValue(MouseOverBrushProperty);
	}

	static TreeAttached()
	{
		// The scope entered here is exited by InitializeResources on the next line, before any
		// GetStringResource call is made.
		ResourceStrings.ResourceLookup.EnterScope();
		InitializeResources();
		InitializeDefaults();
		InitializeStyles();
		// The name is read with "as string", so a non-string resource yields a null name, and
		// RegisterAttached throws on a null name.
		LineBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35710) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
		PathBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35344) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
		FontBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35732) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
		FontMouseOverBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35754) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
		NumberBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35794) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
		MouseOverBrushProperty = DependencyProperty.RegisterAttached(GetStringResource(35820) as string, typeof(Brush), typeof(TreeAttached), new PropertyMetadata(MeshBuilder.Create(MeshBuilder.Vertices)));
	}

	/// <summary>
	/// Runs the resource and settings helpers again for every instance, after the static
	/// constructor has already run them once.
	/// </summary>
	public TreeAttached()
	{
		InitializeResources();
		InitializeStyles();
	}

	internal static void InitializeResources()
	{
		ResourceStrings.ResourceLookup.ExitScope();
	}

	internal static void InitializeStyles()
	{
		RuntimeBootstrap.AppBootstrap.PrepareSettings();
	}

	internal static void InitializeDefaults()
	{
		EmbeddedAssemblyLoader.AssemblyLoader.EnsureInitialized();
	}

	/// <summary>
	/// Returns the lookup result untyped, and callers convert it themselves.
	/// </summary>
	internal static object GetStringResource(int id)
	{
		return ResourceStrings.ResourceLookup.GetResource(id);
	}
}
