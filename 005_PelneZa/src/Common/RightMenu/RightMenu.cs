// The right-click menu installer RightClickMenuSettingsViewModel calls, from the company's missing common library
// (PelneZa.Common.RightMenu): only the members it calls, written from its calls. Each menu is an entry of the
// current user's Explorer context menu for all files (HKCU\Software\Classes\*\shell\<name>), recorded under
// HKCU\Software\<Constants.KuGouKey> as <name> = <path>, which UninstallHelper.ReflectFolder reads back.
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using PelneZa.Options.ViewModels;

namespace PelneZa.Common.RightMenu
{
    /// <summary>
    /// 右键菜单的模式（数值为菜单项的序号）
    /// </summary>
    public enum RightMenuMode
    {
        /// <summary>
        /// 使用选中项的末级文件夹
        /// </summary>
        EditTXTFile = 9
    }

    public enum ApplicationsMenuType
    {
        /// <summary>
        /// 本程序装入系统的右键菜单
        /// </summary>
        KuGou_ContentMenu = 0
    }

    /// <summary>
    /// 保存的右键菜单设置
    /// </summary>
    public class RightMenuSettingItem
    {
        public List<ApplicationsMenu> ApplicationsMenuCollections { get; set; } = new List<ApplicationsMenu>();
    }

    /// <summary>
    /// 各右键菜单项写入注册表的程序或文件夹（程序配置的 appSettings，键为属性名，没有时为空）
    /// </summary>
    public class ConfigData
    {
        public static ConfigData Default { get; } = new ConfigData();

        private static string Read(string key) => ConfigurationManager.AppSettings[key] ?? "";

        public string FileCreateNote => Read(nameof(FileCreateNote));
        public string FileEncryptConvert => Read(nameof(FileEncryptConvert));
        public string FileFormatConvert => Read(nameof(FileFormatConvert));
        public string FileUnPack => Read(nameof(FileUnPack));
        public string FileToMp3 => Read(nameof(FileToMp3));
        public string UseTotalCommander => Read(nameof(UseTotalCommander));
        public string FileJoinPic => Read(nameof(FileJoinPic));
        public string ConvertWebptoFormat => Read(nameof(ConvertWebptoFormat));
        public string OpenedBySoftware => Read(nameof(OpenedBySoftware));
        public string OpenedPath => Read(nameof(OpenedPath));

        /// <summary>
        /// 打开文件所用软件在软件列表中的序号
        /// </summary>
        public int OpenedCmboIndex => int.TryParse(Read(nameof(OpenedCmboIndex)), out var index) ? index : 0;
    }

    public static class SwitchWidget
    {
        private const string ShellKey = @"Software\Classes\*\shell\";

        private static readonly string[] ValueNames =
        {
            "02_File_CreateNote", "03_File_EncryptConvert", "04_File_FormatConvert", "05_File_UnPack", "06_File_ToMp3",
            "07_File_UseTotalCommander", "08_File_JoinPic", "09_File_ConvertWebp", "01_File_OpenedUseSoftware", "11_File_OpenedPath"
        };

        /// <summary>
        /// 序号为 item 的右键菜单在注册表中的名称
        /// </summary>
        public static string GetValueName(int item) => item >= 0 && item < ValueNames.Length ? ValueNames[item] : null;

        /// <summary>
        /// 装入序号为 item 的右键菜单：文件夹在资源管理器中打开，程序以所选文件为参数运行
        /// </summary>
        public static void Install(int item, string path)
        {
            var name = GetValueName(item);
            if (name == null || string.IsNullOrEmpty(path))
                return;
            using (var command = Registry.CurrentUser.CreateSubKey(ShellKey + name + @"\command"))
                command.SetValue("", Directory.Exists(path) ? $"explorer.exe \"{path}\"" : $"\"{path}\" \"%1\"");
            using (var folder = Registry.CurrentUser.CreateSubKey(@"Software\" + Constants.KuGouKey))
                folder.SetValue(name, path);
        }

        /// <summary>
        /// 移除序号为 item 的右键菜单
        /// </summary>
        public static void Uninstall(int item)
        {
            var name = GetValueName(item);
            if (name == null)
                return;
            Registry.CurrentUser.DeleteSubKeyTree(ShellKey + name, false);
            using (var folder = Registry.CurrentUser.OpenSubKey(@"Software\" + Constants.KuGouKey, true))
                folder?.DeleteValue(name, false);
        }
    }

    public static class SwitchWidgetHelper
    {
        /// <summary>
        /// 安装完成：给出的菜单项（选中的文件夹）先装入，再提示安装成功
        /// </summary>
        public static void InstallSuccessFull(ApplicationsMenu items = null)
        {
            if (items != null)
                SwitchWidget.Install(items.Item1, items.TForPathSaveToRegistry);
            MessageBox.Show("安装成功");
        }
    }

    public static class SetRegistry
    {
        /// <summary>
        /// 在“程序和功能”中登记右键菜单的卸载项：卸载时删除全部右键菜单和它们的记录
        /// </summary>
        public static void RegisterUninstall()
        {
            var commands = Enumerable.Range(0, 10).Select(SwitchWidget.GetValueName)
                .Select(name => $"reg delete \"HKCU\\Software\\Classes\\*\\shell\\{name}\" /f")
                .Concat(new[] { $"reg delete \"HKCU\\Software\\{Constants.KuGouKey}\" /f", $"reg delete \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{Constants.KuGouKey}\" /f" });
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + Constants.KuGouKey))
            {
                key.SetValue("DisplayName", Constants.KuGouKey);
                key.SetValue("UninstallString", "cmd.exe /c " + string.Join(" & ", commands));
            }
        }
    }

    public static class SoftwareHelper
    {
        /// <summary>
        /// 运行 WebP 转换工具的安装包（配置的 ConvertWebptoFormat）
        /// </summary>
        public static void InstallPackage()
        {
            if (File.Exists(ConfigData.Default.ConvertWebptoFormat))
                Process.Start(ConfigData.Default.ConvertWebptoFormat)?.WaitForExit();
        }

        /// <summary>
        /// 保存的设置中该模式的菜单项
        /// </summary>
        public static ApplicationsMenu GetSelectedMenu(RightMenuMode mode)
        {
            return JSONFileReadWriteHelper.Load()?.ApplicationsMenuCollections
                .FirstOrDefault(x => x.RightMenuMode == ((int)mode).ToString() || x.Item1 == (int)mode);
        }
    }
}

namespace KuGouHelperCore
{
    /// <summary>
    /// 注册表中记录的一个已安装的右键菜单
    /// </summary>
    public class UninstallInfo
    {
        public string DisplayName { get; set; }

        public string RegKeyPath { get; set; }
    }

    public static class UninstallHelper
    {
        /// <summary>
        /// 最近一次 <see cref="ReflectFolder"/> 读到的已安装右键菜单
        /// </summary>
        public static List<UninstallInfo> UninstallList { get; private set; } = new List<UninstallInfo>();

        /// <summary>
        /// 读取 HKCU\Software\folder 下记录的右键菜单（名称与路径）
        /// </summary>
        public static void ReflectFolder(string folder)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\" + folder))
                UninstallList = key == null ? new List<UninstallInfo>()
                    : key.GetValueNames().Select(n => new UninstallInfo { DisplayName = n, RegKeyPath = key.GetValue(n) as string ?? "" }).ToList();
        }

        /// <summary>
        /// 移除这些序号的右键菜单
        /// </summary>
        public static void UnInstall(List<int> items)
        {
            items.ForEach(PelneZa.Common.RightMenu.SwitchWidget.Uninstall);
        }
    }
}
