using System;

namespace PelneZa
{
    /// <summary>
    /// 模块的描述信息，标在模块的 <see cref="IApp"/> 根类型上
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class LiuYunKuMetadataAttribute : Attribute
    {
        public LiuYunKuMetadataAttribute(AppType appType)
        {
            AppType = appType;
            Name = appType.ToString();
        }

        public LiuYunKuMetadataAttribute(string name)
        {
            Name = name;
        }

        public LiuYunKuMetadataAttribute(string name, string icon, string description, int displayIndex, string version, string author, string group)
        {
            Name = name;
            Icon = icon;
            Description = description;
            DisplayIndex = displayIndex;
            Version = version;
            Author = author;
            Group = group;
        }

        public AppType AppType { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
        public int DisplayIndex { get; set; }
        public string Version { get; set; }
        public string Author { get; set; }
        public string Group { get; set; }
        public string AssemblyVersion { get; set; }
    }

    public static class AppExtensions
    {
        /// <summary>
        /// 读取模块根类型上的 <see cref="LiuYunKuMetadataAttribute"/>；没有标注时按类型名给出
        /// </summary>
        public static LiuYunKuMetadataAttribute CreateDescriptor(this IApp app)
        {
            var type = app.GetType();
            var md = (LiuYunKuMetadataAttribute)Attribute.GetCustomAttribute(type, typeof(LiuYunKuMetadataAttribute));
            if (md == null)
                md = new LiuYunKuMetadataAttribute(type.Assembly.GetName().Name) { AppType = app.AppType };
            if (string.IsNullOrEmpty(md.Version))
                md.Version = type.Assembly.GetName().Version?.ToString();
            return md;
        }
    }
}
