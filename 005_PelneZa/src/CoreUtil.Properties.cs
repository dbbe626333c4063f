using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace PelneZa
{
    /// <summary>
    /// Reading named values out of untyped reply data (JSON objects, dictionaries or plain objects).
    /// </summary>
    public static partial class CoreUtil
    {
        public static bool TryGetProperty<T>(object obj, string name, out T value)
        {
            value = default(T);
            if (obj == null || name == null)
                return false;
            try
            {
                var token = obj as JToken ?? JToken.FromObject(obj);
                var property = (token as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
                if (property == null || property.Type == JTokenType.Null)
                    return false;
                if (typeof(T) == typeof(List<object>) && property is JArray array)
                {
                    value = (T)(object)array.Cast<object>().ToList();
                    return true;
                }
                value = property.ToObject<T>();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static T GetProperty<T>(object obj, string name, T defaultValue = default(T))
        {
            return TryGetProperty(obj, name, out T value) ? value : defaultValue;
        }

        /// <summary>
        /// The name of the first member of an anonymous object, e.g. () => new { ll_id = 0 } gives "ll_id".
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            if (expression.Body is NewExpression created && created.Members != null && created.Members.Count > 0)
                return created.Members[0].Name;
            if (expression.Body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("no member in expression", nameof(expression));
        }

        /// <summary>
        /// Deletes the file if it exists; false when it could not be deleted (the flags choose whether a
        /// failure throws and whether a read-only file is made writable first).
        /// </summary>
        public static bool DeleteFile(string filePath, bool isThrow, bool isForce)
        {
            try
            {
                if (!File.Exists(filePath))
                    return true;
                if (isForce)
                    File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
                return true;
            }
            catch
            {
                if (isThrow)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// A byte count as text: 512 gives "512B", 1536 gives "1.50KB", 3145728 gives "3.00MB".
        /// </summary>
        /// <summary>
        /// 同 <see cref="GetFileSizeString"/>
        /// </summary>
        public static string FormatFileSize(long bytes) => GetFileSizeString(bytes);

        public static string GetFileSizeString(long size)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            var unit = 0;
            while (value >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? $"{size}B" : $"{value:0.00}{units[unit]}";
        }

        /// <summary>
        /// Adds value under key unless the key is already there.
        /// </summary>
        public static void DictionaryAddKey<TKey, TValue>(IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var list))
                dictionary[key] = list = new List<TValue>();
            list.Add(value);
        }
    }
}
