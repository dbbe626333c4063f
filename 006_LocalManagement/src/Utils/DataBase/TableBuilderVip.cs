using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PelneZa;

namespace LocalManagement
{
    /// <summary>
    /// Builds the CREATE TABLE statement of an entity class: its [Table] name (else the class name),
    /// one column per property that SQLiteHelper maps, the [KeyAttr] property as primary key.
    /// </summary>
    public class TableBuilderVip
    {
        private readonly Type _type;

        private TableBuilderVip(Type type)
        {
            _type = type;
        }

        public static TableBuilderVip BuildTable(Type type)
        {
            return new TableBuilderVip(type);
        }

        public string TableName => _type.GetCustomAttribute<TableAttribute>(true)?.Name ?? _type.Name;

        public string ToSql()
        {
            var columns = SQLiteHelper.GetColumns(_type).Select(p =>
                $"{p.Name} {SqliteType(p.PropertyType)}" + (IsKey(p) ? " PRIMARY KEY" : ""));
            return $"CREATE TABLE IF NOT EXISTS {TableName} ({string.Join(", ", columns)});";
        }

        public string ToMySql()
        {
            var columns = SQLiteHelper.GetColumns(_type).Select(p =>
                $"`{p.Name}` {MySqlType(p.PropertyType)}" + (IsKey(p) ? " PRIMARY KEY" : ""));
            return $"CREATE TABLE IF NOT EXISTS `{TableName}` ({string.Join(", ", columns)});";
        }

        private static bool IsKey(PropertyInfo p)
        {
            return p.GetCustomAttribute<KeyAttrAttribute>(true)?.IsKey == true;
        }

        internal static string SqliteType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int) || type == typeof(long) || type == typeof(bool) || type.IsEnum)
                return "INTEGER";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "REAL";
            return "TEXT";
        }

        private static string MySqlType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int) || type == typeof(bool) || type.IsEnum)
                return "int";
            if (type == typeof(long))
                return "bigint";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "decimal(18,4)";
            if (type == typeof(DateTime))
                return "datetime";
            return "varchar(256)";
        }
    }

    /// <summary>
    /// A column added after the first release ([NewField]) that older databases may lack.
    /// </summary>
    public class FieldInfo
    {
        public string TableName { get; set; }

        public string FieldName { get; set; }

        public string FieldType { get; set; }

        public object Default { get; set; }
    }

    public static class FieldMgrHelper
    {
        /// <summary>
        /// The [NewField] columns of the resource table, keyed "table.column".
        /// </summary>
        public static Dictionary<string, FieldInfo> GetNewFields()
        {
            var type = typeof(LocalRes);
            var table = TableBuilderVip.BuildTable(type).TableName;
            return SQLiteHelper.GetColumns(type)
                .Where(p => p.GetCustomAttribute<NewFieldAttribute>(true) != null)
                .ToDictionary(p => $"{table}.{p.Name}", p => new FieldInfo
                {
                    TableName = table,
                    FieldName = p.Name,
                    FieldType = TableBuilderVip.SqliteType(p.PropertyType),
                    Default = TableBuilderVip.SqliteType(p.PropertyType) == "INTEGER" ? (object)0 : null,
                });
        }
    }
}
