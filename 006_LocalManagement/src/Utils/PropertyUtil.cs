/*
 * Lets a derived class export its public property values, keyed by each property's Description
 * attribute text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
namespace LocalManagement.Utils
{
    /// <summary>
    /// 属性实用
    /// </summary>
    public class PropertyUtil
    {
        /// <summary>
        /// 获取所有属性及值的键值字典
        /// </summary>
        public Dictionary<string, object?> GetDictionary()
        {
            Dictionary<string, object?> dict = new();
            // GetType() returns the runtime type, so properties declared on subclasses are
            // included.
            foreach (var props in GetType().GetProperties())
            {
                var value = props.GetValue(this);
                if (value is not null)
                {
                    var attr = props.GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr is not null)
                    {
                        // Null values and properties without a Description are skipped; when two
                        // properties share a description, the later one's value replaces the
                        // earlier.
                        dict[attr.Description] = value;
                    }
                }
            }
            return dict;
        }
    }
}
