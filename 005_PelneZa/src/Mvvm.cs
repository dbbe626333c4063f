/*
 * Lets XAML tie a button's Click to a public method on its window's DataContext through an
 * attached string property. When the property changes, OnAttachChanged splits the value by commas.
 * It parses each entry as a method name with optional dot-separated parameters. If the element is
 * a ButtonBase, it adds one AttachInfo handler per entry to Click. On click, AttachInfo finds the
 * element's window and calls the named method by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace PelneZa
{
    public class Mvvm : DependencyObject
    {
        public static readonly DependencyProperty AttachProperty =
             DependencyProperty.RegisterAttached("Attach",
             typeof(string), typeof(Mvvm),
             new PropertyMetadata(null, OnAttachChanged));
        public static string GetAttach(DependencyObject obj)
        {
            return (string)obj.GetValue(AttachProperty);
        }
        public static void SetAttach(DependencyObject obj, string value)
        {
            obj.SetValue(AttachProperty, value);
        }
        public static void OnAttachChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var ele = sender as FrameworkElement;
            if (ele == null) return;
            //绑定事件名-> 同控件多个事件，逗号分隔
            string[] cmds = e.NewValue.ToString().Split(',');
            foreach(var c in cmds)
            {
                //绑定控件
                //拆分方法和参数
                int index = c.IndexOf('(');
                string action ,txtPars = null;
                if (index == -1)
                {
                    action = c;
                }
                else
                {
                    int index2 = c.IndexOf(')');
                    action = c.Substring(0, index);
                    txtPars = c.Substring(index + 1, index2 - index - 1);
                }
                //Click ->txtPars=".Close"-> .Close/this
                List<string> pList = new List<string>();
                // For 'Close(.x)' txtPars is '.x', which splits into an empty string and 'x',
                // giving the method two arguments; an entry without parentheses leaves the list
                // empty, so the method is called with none.
                if(txtPars != null) pList.AddRange(txtPars.Split('.'));
                if (ele is ButtonBase btn)
                {
                    btn.Click += new AttachInfo(action, pList).OnExecute;
                }
            }
        }

        public class AttachInfo
        {
            readonly string actionName;
            readonly List<string> pList;
            public AttachInfo(string actionName, List<string> pList)
            {
                this.actionName = actionName;
                this.pList = pList;
            }
            public void OnExecute(object sender, object e)
            {
                FrameworkElement ele = sender as FrameworkElement;
                if (ele == null) return;
                Window win = Window.GetWindow(ele);
                win.DataContext.GetType().GetMethod(actionName)
                    .Invoke(win.DataContext, pList.Select(t => {
                        // Empty parts become null, and every other part is passed as its own
                        // string, since GetValue returns its second argument.
                        if (t == "") return null;
                        return GetValue(win, t);
                        }).ToArray());
            }
            private static object GetValue(object a, object b, int c = 1)
            {
                return b;
            }
        }
    }
}
