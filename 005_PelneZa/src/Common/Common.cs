// The helpers RightClickMenuSettingsViewModel calls from the company's missing common library (PelneZa.Common):
// only the members it calls, written from its calls.
using System.Configuration;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using PelneZa.Common.RightMenu;

namespace PelneZa.Common
{
    /// <summary>
    /// 右键菜单的常量
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 注册表中记录已安装右键菜单的文件夹（HKCU\Software\KuGou），也是设置文件的文件夹名
        /// </summary>
        public const string KuGouKey = "KuGou";

        /// <summary>
        /// “使用选中项的末级文件夹”安装时使用的文件夹
        /// </summary>
        public static string WebToAppData => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), KuGouKey, "WebToApp");
    }

    /// <summary>
    /// 右键菜单的说明文字
    /// </summary>
    public static class Strings
    {
        public const string RightClickMenuDesc_CreateNote = "在右键菜单中新建笔记";
        public const string RightClickMenuDesc_Decryption = "在右键菜单中加密或解密文件";
        public const string RightClickMenuDesc_FileToMp3 = "在右键菜单中把文件转为 MP3";
        public const string RightClickMenuDesc_FileToFormat = "在右键菜单中转换文件格式";
        public const string RightClickMenuDesc_FileToPic = "在右键菜单中把文件转为图片";
        public const string RightClickMenuDesc_ConvertWebpToFormat = "在右键菜单中把 WebP 图片转为其它格式";
        public const string RightClickMenuDesc_OpenedByConvertTool = "在右键菜单中用转换工具打开";
        public const string RightClickMenuDesc_OpenedPath = "在右键菜单中用 {0} 打开所选文件夹";
        public const string RightClickMenuDesc__OpenedUseSelected = "在右键菜单中用 {0} 打开";
    }

    public static class ReadTxtHelper
    {
        public static class FileReadWriteHelper
        {
            /// <summary>
            /// 读取文本文件的全部内容
            /// </summary>
            public static string OpenTextFile(string path) => File.ReadAllText(path, Encoding.UTF8);
        }
    }

    /// <summary>
    /// 右键菜单设置的保存（JSON 文件，在用户的应用数据文件夹中）
    /// </summary>
    public static class JSONFileReadWriteHelper
    {
        public static string SettingPath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Constants.KuGouKey, "RightMenuSetting.json");

        public static void Save(RightMenuSettingItem setting)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingPath));
            File.WriteAllText(SettingPath, JsonConvert.SerializeObject(setting, Formatting.Indented), Encoding.UTF8);
        }

        /// <summary>
        /// 保存的设置，没有时为 null
        /// </summary>
        public static RightMenuSettingItem Load()
        {
            return File.Exists(SettingPath) ? JsonConvert.DeserializeObject<RightMenuSettingItem>(File.ReadAllText(SettingPath, Encoding.UTF8)) : null;
        }
    }

    public static class NLogHelper
    {
        public static void Error(string message) => LogUtil.Logger.Error(message);
    }
}
