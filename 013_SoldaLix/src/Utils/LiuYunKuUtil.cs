/*
 * Drives a separate client window through Win32 WM_COPYDATA messages and reads its replies back
 * from a temporary result file. Each public method finds the window handle and sends an operation
 * code with a string parameter through SendLykOperate. ReadTempLykOperateResult then waits until
 * the client writes a single line to the result file, and deletes the file afterwards. The Process
 * helpers turn that line into a bool, an int or a string. String replies go through
 * Base64Util.Recover and, for lists, are deserialized from JSON. Operations that need a logged-in
 * user call IsLogin first and reuse the handle it returns.
 */
using SoldaLix.Enums;
using SoldaLix.Models;
using SoldaLix.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;

namespace SoldaLix.Utils
{
    /// <summary>
    /// 素材柳云库工具
    /// </summary>
    public class LiuYunKuUtil
    {
        /// <summary>
        /// 判断用户是否登录
        /// </summary>
        /// <returns></returns>
        public async static Task<IntPtr> IsLogin()
        {
            //打开首页
            IntPtr liuYunKuWinHandle = Win32Api.GetLiuYunKuWinHandle();
            // A zero handle means the client window was not found, so no message is sent.
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                MainMessageBox.ShowDialog("登录失败", GlobalInfo.TipText);
                return IntPtr.Zero;
            }

            // No parameter is given, so SendLykOperate sends the result file path itself and
            // returns that path for polling.
            string tempFilePath = SendLykOperate(liuYunKuWinHandle, LykOperate.IsLogin);

            bool isLogin = await ProcessTempLykOperateResult(tempFilePath);
            // Only a "true" reply, in any letter case, counts. A timeout, a read error or any
            // other text falls through to the prompt below.
            if (isLogin)
            {
                return liuYunKuWinHandle;
            }

            MainMessageBox.ShowDialog("请先登录素材柳云客户端", GlobalInfo.TipText);
            return IntPtr.Zero;
        }

        /// <summary>
        /// 判断是否企业用户
        /// </summary>
        /// <returns></returns>
        public async static Task<bool> IsEnterprise()
        {
            //打开首页
            IntPtr liuYunKuWinHandle = Win32Api.GetLiuYunKuWinHandle();
            // Unlike IsLogin, a missing window here returns false silently, without a dialog.
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                return false;
            }

            string tempFilePath = SendLykOperate(liuYunKuWinHandle, LykOperate.IsEnterprise);

            return await ProcessTempLykOperateResult(tempFilePath);
        }

        /// <summary>
        /// GetResSaveDir fills this cache. An empty string is treated as not cached, so a failed
        /// lookup is retried on the next call.
        /// </summary>
        static private string _resSaveDir;
        public async static Task<string> GetResSaveDir()
        {
            if (!string.IsNullOrEmpty(_resSaveDir))
            {
                return _resSaveDir;
            }

            //打开首页
            IntPtr liuYunKuWinHandle = Win32Api.GetLiuYunKuWinHandle();
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                MainMessageBox.ShowDialog("登录失败", GlobalInfo.TipText);
                return "";
            }

            string tempFilePath = SendLykOperate(liuYunKuWinHandle, LykOperate.GetResSaveDir);

            var savePath = await ProcessTempLykOperateResult3(tempFilePath);
            // Empty means a timeout, a read error, an empty reply or the client's "fail" reply,
            // which has already shown its own dialog.
            if (string.IsNullOrEmpty(savePath))
            {
                return "";
            }
            savePath = Base64Util.Recover(savePath);
            // An empty result from FolderHelper.Create is still stored below. Because of the check
            // at the top of the method, it triggers a fresh request next time.
            var dir = FolderHelper.Create(savePath);
            if (string.IsNullOrEmpty(dir))
            {
               MainMessageBox.ShowDialog("资源保存目录设置失败，请打开素材柳云客户端手动设置", GlobalInfo.TipText);
            }
            _resSaveDir = dir;
            return dir;
        }

        public async static Task<int> AddNewClassify(DataType dataType, string name,int parentId)
        {
            // IsLogin both finds the window and checks the login, and it shows its own dialog on
            // failure.
            IntPtr liuYunKuWinHandle = await IsLogin();
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                return -1;
            }

            // The result file path travels inside the JSON, so SendLykOperate returns an empty
            // string here and the path is read back from param instead.
            var param = new { dataType, name, parentId, ResultFilePath = GetDataFilePath() };
            string paramString = JsonHelper.JsonSerializer(param);
            paramString = Base64Util.Transform(paramString);
            if (string.IsNullOrEmpty(paramString))
            {
                return -1;
            }

            SendLykOperate(liuYunKuWinHandle, LykOperate.AddNewClassify, paramString);

            // -1 signals any failure: no login, an empty parameter, a timeout or a non-integer
            // reply. Otherwise the client's integer is returned, e.g. a reply of "42" gives 42.
            return await ProcessTempLykOperateResult2(param.ResultFilePath);
        }

        public async static Task<List<TreeNode>> GetClassifyList(DataType dataType)
        {
            IntPtr liuYunKuWinHandle = await IsLogin();
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                return new List<TreeNode>();
            }

            var param = new { dataType, ResultFilePath = GetDataFilePath() };
            string paramString = JsonHelper.JsonSerializer(param);
            paramString = Base64Util.Transform(paramString);
            if (string.IsNullOrEmpty(paramString))
            {
                return new List<TreeNode>();
            }

            SendLykOperate(liuYunKuWinHandle, LykOperate.GetClassifyList, paramString);

            string result = await ProcessTempLykOperateResult3(param.ResultFilePath);
            if (string.IsNullOrEmpty(result))
            {
                return new List<TreeNode>();
            }
            result = Base64Util.Recover(result);

            // On any failure the caller gets an empty list, never null.
            var list = JsonHelper.JsonDeserialize<List<TreeNode>>(result);
            if (list == null)
            {
                list = new List<TreeNode>();
            }
            return list;
        }

        public async static Task<bool> SaveResInfoToDb(IntPtr lykPtr, SoldaLixResInfo data)
        {
            // There is no login check here, so the caller supplies the handle. The result path is
            // written into data before serializing so the client knows where to write its reply.
            data.ResultFilePath = GetDataFilePath();
            string paramStr = JsonHelper.JsonSerializer(data);
            paramStr = Base64Util.Transform(paramStr);
            if (string.IsNullOrEmpty(paramStr))
            {
                return false;
            }
            SendLykOperate(lykPtr, LykOperate.SaveInfoToDb, paramStr);

            return await ProcessTempLykOperateResult(data.ResultFilePath);
        }

        private static string GetDataFilePath()
        {
            return Path.Combine(GlobalInfo.GetTempDir(), GlobalInfo.TempFileName + ".result");
        }

        // 客户端需要判断该结果文件是否创建，同时不为空，才读取其中的内容   
        private static string SendLykOperate(IntPtr handle, LykOperate operate, string paramStr = null)
        {
            // This stays empty when the caller passes its own parameter, because that parameter
            // then carries the result file path.
            string tempFilePath = "";
            if (paramStr == null)
            {
                tempFilePath = GetDataFilePath();
                paramStr = Base64Util.Transform(tempFilePath);
            }

            try
            {
                // 传输一些数据
                Win32Api.CopyDataStruct copyStruct = new Win32Api.CopyDataStruct();
                copyStruct.dwData = (int)operate; //一个传递数据，可以是任意值，如果Copy到的程序需要用到有用
                // The byte count is the UTF-8 (code page 65001) length plus one for the
                // terminating null character; "abc" gives 4.
                copyStruct.cbData = Encoding.GetEncoding(65001).GetBytes(paramStr).Length + 1;
                copyStruct.lpData = paramStr; // 一个指向数据的指针，传递数据大小由cbData决定
                // SendMessage is synchronous: it returns only after the target window has handled
                // the message, so the reply file may already exist when polling starts.
                Win32Api.SendMessage(handle, Win32Api.WM_COPYDATA, 0, ref copyStruct);
            }
            catch (Exception ex)
            {
                // A failure is only logged. The caller still polls the returned path and ends up
                // with an empty result.
                GlobalInfo.Log("素材柳云工具匹配参数出错", ex);
            }

            return tempFilePath;
        }

        private async static Task<bool> ProcessTempLykOperateResult(object o)
        {
            string tempFilePath = (string)o;
            string content = await ReadTempLykOperateResult(tempFilePath);

            // bool.TryParse accepts only "true" or "false", ignoring case and surrounding spaces,
            // so any other reply becomes false.
            if (bool.TryParse(content, out var result))
            {
                return result;
            }
            return false;
        }

        private async static Task<int> ProcessTempLykOperateResult2(object o)
        {
            string tempFilePath = (string)o;
            string content = await ReadTempLykOperateResult(tempFilePath);

            if (int.TryParse(content,out var result))
            {
                return result;
            }
            return -1;
        }

        private async static Task<string> ProcessTempLykOperateResult3(object o)
        {
            string tempFilePath = (string)o;
            string content = await ReadTempLykOperateResult(tempFilePath);

            // "fail" is the client's explicit failure marker. An empty string from a timeout
            // passes through without a dialog.
            if (content == "fail")
            {
                MainMessageBox.ShowDialog("素材柳云客户端处理失败", GlobalInfo.TipText);
                return "";
            }

            return content;
        }

        private async static Task<string> ReadTempLykOperateResult(object o)
        {
            string tempFilePath = (string)o;
            return await Task.Run(async () =>
            {
                string content = "";
                Stopwatch watch = new Stopwatch();
                watch.Start();
                try
                {
                    do
                    {
                        // ReadAllLines throws if the file does not exist yet. The catch then ends
                        // the loop with an empty result, so polling only continues while the file
                        // exists but is empty or has several lines.
                        var contentArray = await Task.Run(() => File.ReadAllLines(tempFilePath));
                        // Exactly one non-empty line is accepted as a complete reply.
                        if (contentArray.Length == 1 && !string.IsNullOrEmpty(contentArray[0]))
                        {
                            content = contentArray[0];
                            break;
                        }

                        // Reads repeat about every 500 ms until WaitMaxShortTime has elapsed.
                        // After that the loop ends and content stays "".
                        await Task.Delay(500);
                    } while (watch.Elapsed.TotalMilliseconds <= GlobalInfo.WaitMaxShortTime.TotalMilliseconds);
                }
                catch (Exception e)
                {
                    GlobalInfo.Log("读取素材柳云操作结果出错", e);
                    content = "";
                }
                finally
                {
                    // Deleting in finally removes the reply after success, timeout or error, so a
                    // later operation does not read a stale answer.
                    FileHelper.DeleteFile(tempFilePath);
                }

                return content;
            });
        }

        /// <summary>
        /// Task.Run with an async delegate unwraps the inner task, so callers await the finished
        /// list while GetStyleList starts on a thread-pool thread.
        /// </summary>
        public async static Task<List<ComBoxItemInfo>> GetStyleListAsync()
        {
            //异步执行，然后等待返回
            return await Task.Run(GetStyleList);
        }

        public async static Task<List<ComBoxItemInfo>> GetStyleList()
        {
            //打开首页
            IntPtr liuYunKuWinHandle = Win32Api.GetLiuYunKuWinHandle();
            if (liuYunKuWinHandle == IntPtr.Zero)
            {
                return new List<ComBoxItemInfo>();
            }

            string tempFilePath = SendLykOperate(liuYunKuWinHandle, LykOperate.GetStyleList);

            var result = await ProcessTempLykOperateResult3(tempFilePath);
            if (string.IsNullOrEmpty(result))
            {
                return new List<ComBoxItemInfo>();
            }

            result = Base64Util.Recover(result);

            // As in GetClassifyList, a null result from deserialization is replaced by an empty
            // list.
            var list = JsonHelper.JsonDeserialize<List<ComBoxItemInfo>>(result);
            if (list == null)
            {
                return new List<ComBoxItemInfo>();
            }

            return list;
        }
    }
}
