/*
 * Exposes the kernel32 functions that write and read one key of an INI file section, passing
 * Unicode strings.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace PelneZa
{
    public abstract class IniFileUtil
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filepath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval,
            int size, string filePath);
    }
}
