/*
 * Drives a running 3ds Max from outside by writing one-line commands to files and then polling a
 * shared result file for the answer. ExecuteScript deletes the old result file and then either
 * writes a .bat file into a folder named after GlobalInfo.MaxIntPtr (Max2018 and later) or writes
 * a .txt file and drops it onto that window through MmdDrop. Each public operation pairs
 * ExecuteScript with WaitMaxResultFile, using a short or a long timeout from GlobalInfo. All of
 * them except IsVrScenes show a message box when the answer is false. GetMaxVersionByTitle reads
 * the version number out of a window title.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using SoldaLix.Enums;
using SoldaLix.Views;

namespace SoldaLix.Utils
{
    public abstract class MaxUtil
    {
        /// <summary>
        /// max操作结果文件（3ds Max 一侧由 ObreDor.SendResult 写入）
        /// </summary>
        public static string MaxResultFile { get; } =
            Path.Combine(Path.GetTempPath(), "SoldaLix", "MaxExecuteResult.txt");

        /// <summary>
        /// 材质图片文件名前缀（每次启动一个）
        /// </summary>
        public static string tempFileName { get; } = $"{Guid.NewGuid():N}_";


        /// <summary>
        /// 获得模型选择状态
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsSelectModel()
        {
            // The current process id goes on the command line so WaitMaxResultFile can tell that
            // the result file was written for this caller.
            ExecuteScript($"IsSelectModel.exe {GlobalInfo.CurProcessId} -stdout:outlog.txt");

            // False covers both "nothing selected" and a timeout, so both cases get the same
            // prompt.
            var result = await WaitMaxResultFile(GlobalInfo.WaitMaxShortTime);

            if (!result)
            {
                MainMessageBox.ShowDialog("请先选择模型！", "提示");
            }

            return result;
        }

        /// <summary>
        /// 获得材质编辑器打开状态
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsSelectMaterial()
        {
            ExecuteScript($"IsSelectMaterial.exe {GlobalInfo.CurProcessId} -stdout:outlog.txt");

            var result = await WaitMaxResultFile(GlobalInfo.WaitMaxShortTime);

            if (!result)
            {
                MainMessageBox.ShowDialog("请先选择材质！", "提示");
            }

            return result;
        }

        /// <summary>
        /// 保存max场景
        /// </summary>
        /// <param name="saveDir"></param>
        /// <param name="name"></param>
        /// <param name="saveVersion"></param>
        /// <returns></returns>
        public static async Task<bool> SaveMaxScenes(string saveDir, string name, int saveVersion)
        {
            // The directory and name are quoted so that a value containing spaces stays one
            // argument.
            ExecuteScript(string.Format("SaveMaxScenes.exe {0} \"{1}\" \"{2}\" {3} -stdout:outlog.txt",
                GlobalInfo.CurProcessId, saveDir, name, saveVersion));

            var result = await WaitMaxResultFile(GlobalInfo.WaitMaxLongTime);

            if (!result)
            {
                MainMessageBox.ShowDialog("保存场景失败！", "提示");
            }

            return result;
        }

        /// <summary>
        /// 判断是否是vray场景
        /// </summary>
        public static async Task<bool> IsVrScenes()
        {
            // Unlike the other operations, this one runs the command and the wait on a thread-pool
            // task and shows no message on false, so the caller handles the answer.
            var result = await Task.Run(async () =>
            {
                ExecuteScript($"IsVrScenes.exe {GlobalInfo.CurProcessId} -stdout:outlog.txt");

                return await WaitMaxResultFile(GlobalInfo.WaitMaxShortTime);
            });

            return result;
        }

        /// <summary>
        /// 保存材质 
        /// </summary>
        /// <param name="saveDir"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static async Task<bool> SaveMat(string saveDir, string name)
        {
            // The name is used only to build this image path. For example, name "Chair" gives
            // saveDir\Old-NzP_Style\Chair_Mat.png.
            var image = Path.Combine(saveDir, "Old-NzP_Style", $"{name}_Mat.png");

            ExecuteScript($"SaveMat.exe {GlobalInfo.CurProcessId} \"{saveDir}\" \"{image}\" -stdout:outlog.txt");

            var result = await WaitMaxResultFile(GlobalInfo.WaitMaxLongTime);

            if (!result)
            {
                MainMessageBox.ShowDialog("保存材质失败！", "提示");
            }

            return result;
        }

        /// <summary>
        /// 保存灯光
        /// </summary>
        /// <param name="saveDir"></param>
        /// <param name="name"></param>
        /// <param name="saveVersion"></param>
        /// <returns></returns>
        public static async Task<bool> SaveLightCase(string saveDir, string name, int saveVersion)
        {
            ExecuteScript(string.Format("SaveLightCase.exe {0} \"{1}\" \"{2}\" {3} -stdout:outlog.txt",
                GlobalInfo.CurProcessId, saveDir, name, saveVersion));

            var result = await WaitMaxResultFile(GlobalInfo.WaitMaxLongTime);

            if (!result)
            {
                MainMessageBox.ShowDialog("保存灯光失败！", "提示");
            }

            return result;
        }

        #region 辅助函数

        /// <summary>
        /// 等待max操作结果文件
        /// </summary>
        /// <param name="time">最大等待时间</param>
        /// <returns></returns>
        private static async Task<bool> WaitMaxResultFile(TimeSpan time)
        {
            var result = false;

            var sw = new Stopwatch();

            sw.Start();

            try
            {
                // A do-while loop checks the file at least once, even when the timeout is zero.
                do
                {
                    if (File.Exists(MaxResultFile))
                    {
                        var lines = await Task.Run(() => File.ReadAllLines(MaxResultFile));

                        // A file with a different first line or a line count other than two is
                        // ignored and polling goes on. A stale or half-written result therefore
                        // does not end the wait early; it only runs out the clock.
                        if (lines.Length == 2 && lines[0] == GlobalInfo.CurProcessId)
                        {
                            result = lines[1] == "1";
                            break;
                        }
                    }

                    // Polls every 500 ms. The time check comes after the delay, so with 3 s the
                    // wait can run to about 3.5 s plus read time.
                    await Task.Delay(500);
                } while (sw.Elapsed <= time);
            }
            catch (Exception err)
            {
                // Any exception, such as a failed read, stops the wait at once and returns false
                // rather than retrying.
                GlobalInfo.Log("检测MaX操作状态错误.", err);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 等待文件存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="time">最大等待时间</param>
        /// <returns></returns>
        public static async Task<bool> WaitFileExist(string filePath, TimeSpan time)
        {
            var result = false;

            var sw = new Stopwatch();

            sw.Start();

            try
            {
                // The check comes before the delay, so a zero timeout still tests for the file
                // once.
                while (!File.Exists(filePath) && sw.Elapsed <= time)
                {
                    await Task.Delay(500);
                }

                // The file is tested again after the loop so that one appearing during the last
                // delay still counts.
                result = File.Exists(filePath);
            }
            catch (Exception err)
            {
                GlobalInfo.Log("检测MaX操作状态错误.", err);
                result = false;
            }

            return result;
        }


        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="excStr"></param>
        public static void ExecuteScript(string excStr)
        {
            // The old result is deleted first so that an answer left over from an earlier command
            // cannot be taken as this command's answer.
            FileHelper.DeleteFile(MaxResultFile);

            // This comparison uses the enum's numeric values, so it depends on the version values
            // being in increasing order.
            if (GlobalInfo.MaxVersion >= MaxVersion.Max2018)
            {
                var scriptDir = Path.Combine(GlobalInfo.DataPath, "Script", GlobalInfo.MaxIntPtr.ToString());

                if (!Directory.Exists(scriptDir))
                {
                    Directory.CreateDirectory(scriptDir);
                }

                var lines = new List<string> {excStr};

                // A new GUID name for each command keeps commands issued close together from
                // overwriting each other.
                WriteTextToFile(Path.Combine(scriptDir, $"{Guid.NewGuid()}.bat"), lines);
            }
            else
            {
                var tempDropScriptPath = Path.Combine(GlobalInfo.GetTempDir(), $"{Guid.NewGuid()}.txt");

                var lines = new List<string> {excStr};

                WriteTextToFile(tempDropScriptPath, lines);

                // On versions before Max2018, the command file reaches 3ds Max by being dropped
                // onto its window handle instead.
                MmdDrop.DropFile(GlobalInfo.MaxIntPtr, new[] {new MmdDropFile(tempDropScriptPath)});
            }
        }

        private static void WriteTextToFile(string filePath, List<string> lines)
        {
            // The file is written in GB2312 rather than the writer's default encoding, and the
            // false argument replaces any existing file.
            var encode = Encoding.GetEncoding("GB2312");

            using (var tempDropPathStream = new StreamWriter(filePath, false, encode))
            {
                foreach (var str in lines)
                {
                    tempDropPathStream.WriteLine(str);
                }
            }
        }

        /// <summary>
        /// 获得Max版本
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static MaxVersion GetMaxVersionByTitle(string title)
        {
            // Max2010 is returned when the title has no "3ds Max" or when parsing fails.
            var maxVersion = MaxVersion.Max2010;

            try
            {
                var text = "3ds Max";
                var index = title.IndexOf(text);

                if (index != -1)
                {
                    // For example, "Scene - Autodesk 3ds Max 2018" leaves " 2018" after the
                    // marker, which is trimmed to "2018" and cast to MaxVersion by its number. A
                    // remainder shorter than four characters or one that is not numeric throws,
                    // and the catch below logs it.
                    var tempVersion = title.Substring(index + text.Length).Trim().Substring(0, 4);

                    maxVersion = (MaxVersion) Convert.ToInt32(tempVersion);
                }
            }
            catch (Exception e)
            {
                GlobalInfo.Log("获得Max版本错误.", e);
            }

            return maxVersion;
        }

        #endregion
    }
}
