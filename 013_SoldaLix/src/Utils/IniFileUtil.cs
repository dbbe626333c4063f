/*
 * Reads and writes key values in one section of an INI file through the Windows kernel32
 * profile-string functions. Get and Set both target ConstValues.ConfigSection in the file given by
 * IniFilePath.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SoldaLix.Utils
{
    public abstract class IniFileUtil
    {
        /// <summary>
        /// 写入INI文件的方法
        /// </summary>
        /// <param name="section">节点名称[如[TypeName]]</param>
        /// <param name="key">键</param>
        /// <param name="val">值</param>
        /// <param name="filepath">文件路径</param>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filepath);

        /// <summary>
        /// 读出INI文件的方法
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <param name="key">键</param>
        /// <param name="def">默认值</param>
        /// <param name="filePath">文件路径</param>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string def,
            StringBuilder retval, int size, string filePath);


        /// <summary>
        /// Rebuilt on every access. For example, DataPath C:\data with ConfigFilename cfg gives
        /// C:\data\cfg.ini.
        /// </summary>
        public static string IniFilePath
        
            => GlobalInfo.DataPath + "\\" + ConstValues.ConfigFilename + ".ini";
        
        /// <summary>
        /// 通过Key读取Value
        /// </summary>
        public static string Get(string key)
        {
            StringBuilder sb;
            sb = new StringBuilder(1024);
            // A missing key yields the empty default. Longer values are cut to fit the
            // 1024-character buffer.
            GetPrivateProfileString(ConstValues.ConfigSection, key, "", sb, 1024, IniFilePath);
            // Trimming drops surrounding whitespace, so stored leading or trailing spaces are
            // never returned.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// 写入key和Value
        /// </summary>
        public static void Set(string key, string value)
        {
            WritePrivateProfileString(ConstValues.ConfigSection, key, value, IniFilePath);
        }
    }
}
