using System;

namespace PelneZa
{
    /// <summary>
    /// Table name of an entity for SQLiteHelper/MySqlHelper; without it the class name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Marks the key column of an entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttrAttribute : Attribute
    {
        public bool IsKey { get; set; }
    }

    /// <summary>
    /// The column keeps its stored value on update.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreUpdateAttribute : Attribute
    {
    }

    /// <summary>
    /// The property is no column: it is neither inserted nor updated nor created.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreInsertAttribute : Attribute
    {
    }

    /// <summary>
    /// A column added after the first release (date given); existing databases get it added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NewFieldAttribute : Attribute
    {
        public NewFieldAttribute(string date)
        {
            Date = date;
        }

        public string Date { get; }
    }
}
