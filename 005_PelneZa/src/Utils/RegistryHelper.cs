using System;
using System.Reflection;
using System.Security;
using Microsoft.Win32;
using RalriLia.Utility;

namespace PelneZa.Utils
{
    public class RegistryHelper
    {
        public static void RegistryOpenCommand()
        {
            // The key is only opened, not created; if it does not exist the menu command is
            // silently not written.
            var registerKey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\用柳云库打开\command", true);
            var openCommand = ProcessUtlity.CurrentApplicationPath;
            var debugString = "";
            // When running under Visual Studio, the path is redirected to the built RalriLia.exe
            // when it exists, otherwise a fixed executable path is put in front of %0 inside the
            // quotes.
            if (openCommand.ToLower().IndexOf(@"visual studio") >= 0)
            {
                var curPath =
                    openCommand.Replace(Assembly.GetEntryAssembly()?.ManifestModule.Name, "RalriLia.exe");
                if (System.IO.File.Exists(curPath))
                {
                    openCommand = curPath;
                }
                else
                {
                    debugString = "C:\\RalriLia\\RalriLia.exe";
                }
            }

            // The command is the application path followed by the quoted target path (%0); the
            // folder entry gets the same command.
            registerKey?.SetValue("", openCommand + $" \"{debugString}%0\"");
            registerKey?.Close();
            var registerKeyFolder = Registry.CurrentUser.OpenSubKey(@"Software\Classes\folder\shell\用柳云库打开\command", true);
            registerKeyFolder?.SetValue("", openCommand + $" \"{debugString}%0\"");
            registerKeyFolder?.Close();
        }
    }
}
