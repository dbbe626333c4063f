/*
 * Finds the install directory of a program run as the process SyviLix and launches or feeds tools
 * from it. The three OpenExport*View wrappers pass a fixed type number to OpenExportView.
 * OpenExportView finds the directory of the running SyviLix process and starts SoldaLix.exe from
 * it, passing the type, this process's id and a theme flag. GetLykInstallDir reads
 * VersionConfig.xml through XmlConfigUtil and falls back to the running process, and the path
 * getters build on its result. SendResult writes a '#'-separated string as lines of a temp file,
 * and OpenJalvoDorCloudRender35 loads a library by reflection to call one method.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ObreDor
{
    public class WindowFunction
    {
        public void OpenExportModelView()
        {
            OpenExportView(1);
        }

        public void OpenExportMatView()
        {
            OpenExportView(2);
        }

       
        public void OpenExportLightView()
        {
            OpenExportView(7);
        }

        /// <summary>
        /// Every failure ends in a message box or a silent return, not an exception for the caller.
        /// The exe is looked for only beside a running SyviLix, never via the XML config.
        /// </summary>
        public void OpenExportView(int type)
        {
            try
            {
                string installDir = GetLykInstallDirByProcesses(true);
                // Empty means no SyviLix process was running (a prompt was already shown) or its
                // module path could not be read.
                if (string.IsNullOrEmpty(installDir))
                {
                    return;
                }

                var exportToolFile = Path.Combine(installDir, "SoldaLix.exe");
                if (File.Exists(exportToolFile))
                {
                    var p = new Process
                    {
                        StartInfo = { UseShellExecute = false, FileName = exportToolFile }
                    };
                    bool themeFlag = false;
                    var themeFile = Path.Combine(Path.GetTempPath(), "LiuYunKuTheme.txt");
                    if (File.Exists(themeFile))
                    {
                        // Convert.ToBoolean accepts "True" or "False" text in any case, with
                        // surrounding spaces allowed. Other content throws into the catch, so the
                        // tool is not started.
                        themeFlag = Convert.ToBoolean(File.ReadAllText(themeFile));
                    }
                    // Example: type 7, process id 4120 and a theme file holding "true" give the
                    // arguments "7 4120 1 1".
                    p.StartInfo.Arguments = string.Format("{0} {1} 1 {2}", type, Process.GetCurrentProcess().Id, themeFlag ? 1 : 0);
                    p.Start();
                }
                else
                {
                    MessageBox.Show("没有找到导出工具！      ", "提示");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("打开导出工具出现异常！      ", "提示");
            }
        }

        public void SendResult(string result)
        {
            try
            {
                var resultDir = Path.Combine(Path.GetTempPath(), "SoldaLix");
                if (!Directory.Exists(resultDir))
                {
                    Directory.CreateDirectory(resultDir);
                }

                var resultFile = Path.Combine(resultDir, "MaxExecuteResult.txt");
                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }

                // Each '#' splits off a new line, so "a#b#c" is written as three lines. A null
                // result throws inside the try and is swallowed, leaving no file.
                File.WriteAllLines(resultFile, result.Split('#'));
            }
            catch (Exception e)
            {
            }
        }

        public void OpenJalvoDorCloudRender35()
        {
            try
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "ObreNiaCmdLib.dll"));
                // The class is tried under two namespaces. If neither exists, type stays null and
                // CreateInstance throws, and the error text is shown in the message box.
                Type type = assembly.GetType("ObreNiaCmdLib.CloudRenderUtil");
                if (type == null)
                {
                    type = assembly.GetType("ObreNiaCmdLib2022.CloudRenderUtil");
                }
                object obj = Activator.CreateInstance(type);
                // If OpenCommitWindow35 does not exist, the null-conditional call does nothing.
                type.GetMethod("OpenCommitWindow35")?.Invoke(obj, null);
            }
            catch (Exception e)
            {
                MessageBox.Show("打开溜溜云渲染出现异常。" + e.Message + "    ", "提示");
            }
        }

        public string GetLykExePath()
        {
            return GetLykStartExePath();
        }
        public string GetLykStartExePath()
        {
            try
            {
                // If no directory is found, Path.Combine with an empty first part returns just
                // "SyviLix.exe", a relative name.
                return Path.Combine(GetLykInstallDir(), "SyviLix.exe");
            }
            catch (Exception e)
            {
                return "";
            }
        }

        public string GetLykSetupPath()
        {
            try
            {
                string installDir = GetLykInstallDir();
                if (string.IsNullOrEmpty(installDir))
                {
                    return "";
                }
                // Ensures a trailing backslash, e.g. "C:\Tools" becomes "C:\Tools\", so callers
                // can append file names by concatenation.
                if (installDir.EndsWith("\\"))
                {
                    return installDir;
                }

                return installDir + "\\";
            }
            catch (Exception e)
            {
                return "";
            }
        }
        public string GetLykInstallDir()
        {
            try
            {
                string installDir = "";


                //使用VersionConfig.xml文件
                var xmlFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"syvilix\VersionConfig.xml");
                XmlConfigUtil sXMLConfig = new XmlConfigUtil(xmlFilePath, "VersionInfo");
                XElement xe = sXMLConfig.ReadConfigInfo("");
                // xe is null when the file is missing, cannot be parsed or has a root not named
                // VersionInfo.
                if (xe != null)
                {
                    //获取安装目录
                    string pathConfig = xe.Element("Install")?.Element("path")?.Value;
                    // The value comes from VersionInfo/Install/path. A missing element at either
                    // level gives null, which leads to the process fallback.
                    if (!string.IsNullOrEmpty(pathConfig))
                    {
                        installDir = pathConfig;
                    }
                }

                if (string.IsNullOrEmpty(installDir))
                {
                    // Passing false means no prompt is shown when the process is absent.
                    installDir = GetLykInstallDirByProcesses(false);
                }

                return installDir;
            }
            catch (Exception e)
            {
                return "";
            }
        }

        public string GetLykInstallDirByProcesses(bool isShowTip)
        {
            string installDir = "";
            Process[] processes = Process.GetProcessesByName("SyviLix");
            // With isShowTip false and no process, First() throws inside the try below and the
            // result is an empty string.
            if (isShowTip)
            {
                if (!processes.Any())
                {
                    MessageBox.Show("请先打开溜云库，并登陆！      ", "提示");

                    return installDir;
                }
            }
            try
            {
                // When several SyviLix processes run, only the first one returned is used. Reading
                // MainModule can throw for a process this one may not inspect, and the catch turns
                // that into an empty string.
                installDir = Path.GetDirectoryName(processes.First().MainModule?.FileName ?? "");
            }
            catch (Exception e)
            {
                installDir = "";
            }

            return installDir;

        }
        
    }
}
