/*
 * Drives external upload and download tools for one render task. Each transfer method builds a
 * command line from the instance's ids, domain and client key. RunExe then starts the matching exe
 * from the Runner folder under the application base directory and blocks until it exits.
 * Standard-error lines are parsed into progress values and pushed through the static sendMsg and
 * sendMsg2 callbacks, which every instance shares. File-count progress needs _totalCount, which
 * only UploadPre sets, so UploadPre should run before uploading.
 */
using CloudRenderWindows.Enum;
using PelneZa;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace CloudRenderWindows.Transfer
{
    public class RayFilesTransmit
    {
        //文件上传进度委托
        public static CallBackTransmitMsg sendMsg { get; set; }

        //文件下载进度委托
        public static CallBackTransmitDownloadMsg sendMsg2 { get; set; }

		private long _taskId;
		public long TaskId
		{
			get
			{
				return _taskId;
			}
			set
			{
				_taskId = value;
			}
		}

        private string domain;
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        private int _inputSid;
        public int InputSid
        {
            get
            {
                return _inputSid;
            }
            set
            {
                _inputSid = value;
            }
        }

        private int _outputSid;
        public int OutputSid
        {
            get
            {
                return _outputSid;
            }
            set
            {
                _outputSid = value;
            }
        }

        private int _configSid;
        public int ConfigSid
        {
            get
            {
                return _configSid;
            }
            set
            {
                _configSid = value;
            }
        }

        private int _userId;
        public int UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }

        /// <summary>
        /// Read once when the instance is created; it is passed with -e to every tool and masked in
        /// RunExe's log.
        /// </summary>
        private string _clientKey = SystemConfig.clientKey;

        //上传文件总数
        private int _totalCount;

        //已上传文件数
        private int _uploadedCount;

        //用来提交渲染任务执行的文件
        private static string _UploadFolder = @"Tmp\";

        public RayFilesTransmit(long taskId, string domain, int inputSid, int outputSid, int configSid, int userId)
        {
            TaskId = taskId;
            Domain = domain;
            InputSid = inputSid;
            OutputSid = outputSid;
            ConfigSid = configSid;
            UserId = userId;
        }


        //解算使用
        public int UploadAnalysisFile(string filePath) {

            // pathtype is 2 when filePath contains a backslash and 1 otherwise. For example,
            // "C:\a\b.ma" gives 2 and "a/b.ma" gives 1. Unlike Upload, this passes the config sid
            // with -g and the task id with -t instead of the input sid.
            string filePara = $"c:Runner/Sungrid.Ray::Sungrid.Ray.Runner.RunnerProxy -a \"{Domain}\" -e \"{_clientKey}\" -g {ConfigSid} -u {UserId} -f \"{filePath}\" -t {TaskId} -pathtype \"{(filePath.Contains("\\") ? 2 : 1)}\"";
            var file = AppDomain.CurrentDomain.BaseDirectory + @"Runner\Sungrid.Ray.Upload.exe";
            return RunExe(filePara, file);
        }

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public int Upload(string filePath)
        {
            string filePara = $"c:Runner/Sungrid.Ray::Sungrid.Ray.Runner.RunnerProxy -a \"{Domain}\" -e \"{_clientKey}\" -s {InputSid} -u {UserId} -f \"{filePath}\"";
            var file = AppDomain.CurrentDomain.BaseDirectory + @"Runner\Sungrid.Ray.Upload.exe";
            return RunExe(filePara, file);
        }
        public int Download(string remotePath, string localPath)
        {
            // The output directory is localPath and remotePath joined by a forward slash. For
            // example, "D:\out" and "frames" give "D:\out/frames", which goes in -o while
            // remotePath also goes in -f.
            var targetDir = localPath + "/" + remotePath;//具体文件夹
            string filePara = $"c:Runner/Sungrid.Ray::Sungrid.Ray.Runner.RunnerProxy -a \"{Domain}\" -e \"{_clientKey}\" -s {OutputSid} -u {UserId} -o \"{targetDir}\" -f \"{remotePath}\"";
            var file = AppDomain.CurrentDomain.BaseDirectory + @"Runner\Sungrid.Ray.Download.exe";

            return RunExe(filePara, file);
        }

        /// <summary>
        /// 执行exe程序
        /// </summary>
        /// <param name="paramsStr"></param>
        /// <param name="exePath"></param>
        /// <returns></returns>
        public int RunExe(string paramsStr, string exePath)
        {
            // Returns the tool's exit code, or -1 if starting or waiting throws.
            int exitCode = -1;
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = exePath;
                p.StartInfo.Arguments = paramsStr;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.CreateNoWindow = true;//不创建控制台窗口
                // Only standard error reaches the progress parser. Standard output is still read
                // asynchronously, so its buffer keeps draining, but its lines are discarded.
                p.ErrorDataReceived += new DataReceivedEventHandler(OutputDataReceived);
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();

                int appPid = p.Id;
                // Blocks the calling thread until the tool exits. Progress callbacks meanwhile
                // fire on thread-pool threads, not on the caller's thread.
                p.WaitForExit();

                GlobalInfo.Log.Info(" appPid = " + appPid);
                if (appPid != 0)
                {
                    // The client key is part of the arguments, so it is replaced by "***" before
                    // logging. An empty key leaves the arguments unchanged.
                    var safeParams = string.IsNullOrEmpty(_clientKey) || paramsStr == null ? paramsStr : paramsStr.Replace(_clientKey, "***");
                    GlobalInfo.Log.Info(" paramsStr = " + safeParams);
                }
                exitCode = p.ExitCode;
            }
            catch (Exception ex)
            {
                // A failure to start or wait, such as a missing exe, is logged and returned as -1.
                // Callers cannot tell this apart from a tool that itself exits with -1.
                GlobalInfo.Log.Error("exe exception: " + ex);
                exitCode = -1;
            }

            return exitCode;
        }

        private void OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Async readers deliver null Data at end of stream; blank lines are skipped too.
            if (string.IsNullOrWhiteSpace(e.Data))
            {
                return;
            }

            //获取上传文件个数进度
            if (e.Data.Contains(" Uploaded total:"))
            {
                // Each such line counts one finished file. If _totalCount is still 0, the count
                // grows but nothing is reported.
                _uploadedCount++;
                if (_totalCount == 0)
                {
                    return;
                }

                // For example, 3 uploaded of 20 gives 15.00. The clamp keeps extra lines from
                // reporting more than 100.
                double i = (double)(_uploadedCount * 100) / (double)_totalCount;
                if (i > 100)
                {
                    i = 100;
                }

                // Copying the static delegate to a local means a concurrent reset between the
                // check and the call cannot cause a null call.
                var callback = sendMsg;
                if (callback != null)
                {
                    callback(Render1Status.Uploading, TaskId, "上传中", i.ToString("F2"));
                }
                return;
            }

            //获取解算上传进度
            if (e.Data.Contains("Uploaded "))
            {
                var ch = e.Data.IndexOf(" %");
                if (ch == -1)
                {
                    return;
                }

                // Keeps the characters from index 14 up to two before " %", so the number must sit
                // at that fixed offset in the tool's line.
                var chars = e.Data.Substring(0, ch - 1).Substring(14);

                // Same ratio as the file-count branch but without the zero check or clamp; with
                // _totalCount 0 the double division yields NaN or infinity instead of throwing.
                double x = (double)(_uploadedCount * 100) / (double)_totalCount;

                var callback = sendMsg;
                if (callback != null)
                {
                    double pprocess = double.Parse(chars);
                    callback(Render1Status.Analyzing, TaskId, pprocess.ToString("F2"), x.ToString("F2"));
                }
                return;
            }

            //获取下载进度
            if (e.Data.Contains(" Down "))
            {
                GlobalInfo.Log.Info(e.Data);

                if (e.Data.IndexOf(" %") == -1)
                {
                    return;
                }

                // Progress is the text between the first " Down " and the first " %", and speed is
                // the four characters after " Speed:". For example, "f Down 42.5 % Speed:1.2MB/s"
                // gives "42.5" and "1.2M".
                var one = e.Data.Split(new string[] { " %" }, StringSplitOptions.None)[0].Split(new string[] { " Down " }, StringSplitOptions.None)[1];
                var speed = e.Data.Split(new string[] { " Speed:" }, StringSplitOptions.None)[1].Substring(0, 4);

                var callback = sendMsg2;
                if (callback != null)
                {
                    callback(Render1Status.Downloading, TaskId, speed, one);
                }
            }
        }


        /// <summary>
        /// 读取本地文件获取解算文件
        /// </summary>
        /// <returns></returns>
        public string GetUploadFile() {
            // A relative path, resolved against the process's current directory rather than the
            // application base directory; no extension is added.
            return _UploadFolder + TaskId.ToString();
        }

        /// <summary>
        /// 读取本地文件判断解算状态
        /// </summary>
        /// <returns></returns>
        public bool UploadPre() {

            try
            {
                var exeFile = _UploadFolder + TaskId.ToString() + ".SungridRay";

                if (!System.IO.File.Exists(exeFile))
                {
                    return false;
                }

                // Only the count of the top-level asset list is used, plus 11. A missing file or
                // any read or parse error returns false and leaves the previous total in place.
                var rs = PelneZa.JsonHelper.JsonDeserialize<UploadFileInfos>(System.IO.File.ReadAllText(exeFile));

                //返回上传文件个数
                _totalCount = rs.asset.Count + 11;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取本地上传保存信息
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        static public Tuple<string, string> GetTaskLocalInfo(long taskId)
        {
            var exeFile = _UploadFolder + taskId.ToString() + ".SungridRay";

            if (System.IO.File.Exists(exeFile))
            {
                // Reads the same file as UploadPre but as nested JSON: root "data", then its
                // "info", each value deserialized again from its string form.
                var root = PelneZa.JsonHelper.JsonDeserialize<Dictionary<string, object>>(System.IO.File.ReadAllText(exeFile));
                var data = PelneZa.JsonHelper.JsonDeserialize<Dictionary<string, object>>(root["data"].ToString());
                var info = PelneZa.JsonHelper.JsonDeserialize<Dictionary<string, object>>(data["info"].ToString());

                var projectRename = info["projectrename"].ToString();
                var assets = PelneZa.JsonHelper.JsonDeserialize<List<string>>(info["asset"].ToString());

                var renderProjectPath = projectRename.Trim();

                // Returns the trimmed project name and the first asset. Nothing is caught here, so
                // a missing key or an empty asset list throws to the caller; a missing file
                // returns null.
                string inputFrom = assets[0];

                Tuple<string, string> tuple = new Tuple<string, string>(renderProjectPath, inputFrom);

                return tuple;
            }
            return null;
        }
    }
}
