/*
 * Looks up data templates, styles and geometries among the application's resources by key, and
 * caches each hit in a static dictionary kept for that type. A miss returns null and is not
 * cached, so the next call searches the resources again. Once a key is cached, it keeps returning
 * the same object even if the resource is replaced later. A null key throws in the dictionary
 * lookup before any resource search.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shell;

namespace PelneZa.Utils
{
    public abstract class ResourceHelper
    {
        //用来缓存DataTemplate对象
        private static Dictionary<string, DataTemplate> MapDataTemplates = new Dictionary<string, DataTemplate>();
        //用来缓存Style对象
        private static Dictionary<string, Style> MapStyles = new Dictionary<string, Style>();
        //用来缓存Geometry对象
        private static Dictionary<string, System.Windows.Media.Geometry> MapGeometry = new Dictionary<string, System.Windows.Media.Geometry>();


        /// <summary>
        /// 根据key查找DataTemplate
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static DataTemplate FindDataTemplate(string key)
        {
            if (MapDataTemplates.TryGetValue(key, out DataTemplate template))
            {
                return template;
            }
            else
            {
                // TryFindResource returns null when the key is absent, and the as-cast also yields
                // null when the key holds a resource of another type.
                template = Application.Current.TryFindResource(key) as DataTemplate;
                if (template != null)
                {
                    MapDataTemplates[key] = template;
                }
            }
            return template;
        }
        /// <summary>
        /// 根据key查找Style
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Style FindStyle(string key)
        {
            if (MapStyles.TryGetValue(key, out Style style))
            {
                return style;
            }
            else
            {
                style = Application.Current.TryFindResource(key) as Style;
                if(style!=null)
                {
                    MapStyles[key] = style;
                }
            }
            return style;
        }

        public static System.Windows.Media.Geometry FindGeometry(string key)
        {
            if (MapGeometry.TryGetValue(key, out System.Windows.Media.Geometry style))
            {
                return style;
            }
            else
            {
                // The three caches are separate, so one key can be cached in more than one of
                // them, each time for a different resource type.
                style = Application.Current.TryFindResource(key) as System.Windows.Media.Geometry;
                if (style != null)
                {
                    MapGeometry[key] = style;
                }
            }
            return style;
        }
    }
}
