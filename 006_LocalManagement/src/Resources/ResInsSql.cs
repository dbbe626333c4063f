using System.Globalization;
using System.Resources;
using LocalManagement;

namespace MyProject.Resources
{
    /// <summary>
    /// The table-creation SQL by entity name (the resource file is missing): each entry is built
    /// from the entity class of that name in namespace LocalManagement.
    /// </summary>
    internal static class ResInsSql
    {
        public static ResourceManager ResourceManager { get; } = new EntitySqlResourceManager();

        private class EntitySqlResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return GetObject(name, CultureInfo.CurrentUICulture);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                var type = typeof(LocalResBase).Assembly.GetType("LocalManagement." + name);
                return type == null ? null : TableBuilderVip.BuildTable(type).ToSql();
            }
        }
    }
}
