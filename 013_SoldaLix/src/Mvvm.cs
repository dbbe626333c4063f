/*
 * Attaches a string property to elements that wires their events to methods found at run time on a
 * DataContext. When the value changes, it is parsed into "Event -> Method(tokens)" entries
 * separated by "||". Each entry adds a handler to the named public event, and that handler is a
 * MethodCommand. When the event fires, the command turns each token into an argument value. It
 * then invokes the named method on the DataContext, or on the nearest ancestor with a different
 * DataContext if the method is missing or its parameters don't accept the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;

namespace SoldaLix
{
    public class Mvvm : DependencyObject
    {
	    /// <summary>
	    /// The default is null, and every change of the value runs OnAttachChanged.
	    /// </summary>
	    public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Mvvm), new PropertyMetadata(null, OnAttachChanged));

	    public static string GetAttach(DependencyObject obj)
	    {
		    return (string)obj.GetValue(AttachProperty);
	    }

	    public static void SetAttach(DependencyObject obj, string value)
	    {
		    obj.SetValue(AttachProperty, value);
	    }

	    public static void OnAttachChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
	    {
		    try
		    {
			    string eValue = e.NewValue as string;
			    if (string.IsNullOrEmpty(eValue))
				    return;
			    // For example, "Click -> Save(|a|, $grid.SelectedItem) || Loaded -> Init" yields
			    // two entries. The first gives event Click, method Save and tokens "|a|" and
			    // "$grid.SelectedItem".
			    string[] split = eValue.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
			    for (int i = 0; i < split.Length; i++)
			    {
				    string s = split[i];
				    string[] values = s.Split(new[] { "->" }, StringSplitOptions.RemoveEmptyEntries);
				    // Entries without exactly one "->" are skipped.
				    if (values.Length != 2)
					    continue;

				    string call = values[0].Trim();
				    string method = values[1].Trim();
				    int index = method.IndexOf('(');
				    int maxIndex = method.IndexOf(')');
				    List<string> parameters = null;
				    string apply;
				    if (index == -1)
				    {
					    apply = method;
				    }
				    else
				    {
					    // This skips the entry when ")" is missing (IndexOf gives -1) or comes
					    // before "(".
					    if (maxIndex <= index)
						    continue;

					    apply = method.Substring(0, index).Trim();
					    string[] parameterNames = method.Substring(index + 1, maxIndex - index - 1).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					    // Empty parentheses leave parameters null, and MethodCommand then uses an
					    // empty list.
					    if (parameterNames.Length != 0)
						    parameters = parameterNames.Select(r => r.Trim()).ToList();
				    }
				    IsolateEvent(sender, call, apply, parameters);
			    }
		    }
		    catch (Exception ex)
		    {
			    GlobalInfo.Log($"按钮附加方法{ e.NewValue }出错", ex);
		    }
	    }

	    private static void IsolateEvent(object sender, string eventName, string applyName, List<string> applyParameters)
	    {
		    // Only public instance events are found, and unknown event names are ignored.
		    var eventInfo = sender.GetType().GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public);
		    if (eventInfo == null)
			    return;

		    var handlerInfo = new MethodCommand(applyName, applyParameters);
		    // OnExecute takes (object, object), so it binds to event delegates whose parameters
		    // are reference types. CreateDelegate throws for incompatible signatures, and the
		    // catch above logs it.
		    var del = Delegate.CreateDelegate(eventInfo.EventHandlerType, handlerInfo, handlerInfo.GetType().GetMethod("OnExecute", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));

		    eventInfo.AddEventHandler(sender, del);
	    }

	    private class MethodCommand
	    {
		    private readonly object methodName;

		    private readonly List<string> parameterPropertyNames;

		    public MethodCommand(string methodName, List<string> parameterPropertyNames)
		    {
				this.methodName = methodName;
				this.parameterPropertyNames = parameterPropertyNames ?? new List<string>();
		    }

		    public void OnExecute(object sender, object e)
		    {
			    var element = sender as FrameworkElement;
			    if (element == null)
				    return;
			    if (element.DataContext == null)
				    return;
			    object target = element.DataContext;

			    while (true)
			    {
				    var methodInfo = target.GetType().GetMethod((string)methodName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				    if (methodInfo != null)
				    {
					    var parameters = methodInfo.GetParameters();
					    object[] objs = new object[parameters.Length];
					    bool matched = true;
					    // Extra tokens are ignored, and parameters beyond the token count stay
					    // null in the argument array.
					    int count = Math.Min(parameters.Length, parameterPropertyNames.Count);
					    for (int index = 0; index < count; index++)
					    {
						    var parameter = parameters[index];
						    var pName = parameterPropertyNames[index];
						    object value = null;

						    // The PropertyBinder calls below skip the first path segment. So "btn"
						    // yields the DataContext itself, "UriRoot" yields the event args, and
						    // "UriRoot2.Tag" yields sender.Tag.
						    if (pName == "btn")
						    {
							    value = PropertyBinder(element.DataContext, pName, 1);
						    }
						    else if (pName == "UriRoot")
						    {
							    value = PropertyBinder(e, pName, 1);
						    }
						    else if (pName.StartsWith("UriRoot2"))
						    {
							    value = PropertyBinder(sender, pName, 1);
						    }
						    else if (pName[0] == '$')
						    {
							    // For "$grid.SelectedItem", this looks for "grid" in the name
							    // scopes of enclosing UserControls, Windows or Popups, or as an
							    // element's Name, then reads SelectedItem from it.
							    string name = pName.Split('.')[0].Substring(1);
							    foreach (var ancestor in element.AncestorsAndSelf<FrameworkElement>())
							    {
								    if (ancestor is UserControl || ancestor is Window || ancestor is Popup)
								    {
									    value = ancestor.FindName(name);
									    if (value != null)
										    break;
								    }
								    if (ancestor.Name == name)
								    {
									    value = ancestor;
									    break;
								    }
							    }
							    value = PropertyBinder(value, pName, 1);
						    }
						    else if (pName.StartsWith("|") && pName.EndsWith("|") && pName.Length >= 2)
						    {
							    // "|text|" passes the literal string "text", while a lone "|"
							    // fails the length check.
							    value = pName.Substring(1, pName.Length - 2);
						    }
						    else
						    {
							    // An unrecognised token rejects this method and moves the search
							    // up the tree.
							    matched = false;
							    break;
						    }

						    // Null is accepted only for class parameters, so struct and interface
						    // parameters reject it.
						    if (value == null)
						    {
							    if (!parameter.ParameterType.IsClass)
							    {
								    matched = false;
								    break;
							    }
							    objs[index] = null;
						    }
						    else
						    {
							    // There is no conversion, so "|5|" cannot fill an int parameter.
							    if (!parameter.ParameterType.IsInstanceOfType(value))
							    {
								    matched = false;
								    break;
							    }
							    objs[index] = value;
						    }
					    }

					    if (matched)
					    {
						    // Static methods are invoked with a null target.
						    methodInfo.Invoke(methodInfo.IsStatic ? null : target, objs);
						    return;
					    }
				    }

				    // Element moves up here, so later "$" lookups and "btn" start from that
				    // ancestor.
				    element = element.Ancestors<FrameworkElement>().FirstOrDefault(r => r.DataContext != target);
				    if (element == null)
					    return;
				    if (element.DataContext == null)
					    return;
				    target = element.DataContext;
			    }
		    }


		    /// <summary>
		    /// This resolves the segments from index onward as case-insensitive public instance
		    /// properties. It returns null when a property is missing or an intermediate value is
		    /// null.
		    /// </summary>
		    static object PropertyBinder(object target, object path, int index = 1)
		    {
			    string[] pathSplit = ((string)path).Split('.');
                for (int i = index; i < pathSplit.Length; i++)
			    {
				    var pi = target?.GetType().GetProperty(pathSplit[i].Trim(), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
				    if (pi == null)
                    {
                        return null;
                    }
                    target = pi.GetValue(target);
			    }
			    return target;
		    }
	    }
    }
}
