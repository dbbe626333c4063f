/*
 * Extension methods on UIElement for finding or creating an adorner of a given type; both return
 * null for every input without touching the element.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace PelneZa.Controls
{
    public static class UIElementExtensions
    {
        /// <summary>
        /// 获取Adorner,如果不存在，则生成
        /// </summary>
        public static Adorner GetOrAddAdorner(this UIElement uIElement, Type type)
        {
            return null;
        }

        /// <summary>
        /// 获取指定类型的Adorner
        /// </summary>
        public static Adorner GetAdorner(this UIElement uIElement, Type type)
        {
            return null;
        }
        
    }
}
