/*
 * Keeps a persistent list of failed upload tasks in an XML file and retries them later. SaveTaskNo
 * writes a task record with its error count and a timestamp, the private reader loads every
 * record, and DeleteErrorTask removes one. StartTask reads the records and matches each task id to
 * a local resource. It archives the resource's files when needed and uploads them through
 * OssMultipartUploadUtil, then deletes the record on success or saves it again with a higher
 * count. A flag in GlobalCache makes StartTask return early while another run has it set.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LocalManagement.Utils
{
    public class CollectErrorUtil
    {
        /// 检查失败任务的时间（单位s）
        public static int CheckTaskTime = 20;
        /// 失败任务重试间隔(单位s)
        private int _tastIntervalTime;
        /// 分片上传的间隔时间
        public static int PartIntervalTime = 0;
        /// 分片上传最高的速度（单位B/S）
        public static long PartTrafficLimit = 1024 * 100 * 8;
        /// 失败任务最多重试的次数
        private int _maxErrorCount = 10;

        /// <summary>
        /// A new XmlConfigUtil is built on every access, and the file path hangs on the process's
        /// current directory, so a changed working directory reads a different file.
        /// </summary>
        public XmlConfigUtil LocalPluginConfig => new XmlConfigUtil(Path.Combine(Environment.CurrentDirectory, "ErrorTaskConfig.xml"), "LocalPlugin");

        /// <summary>
        /// XML element names cannot start with a digit, so task ids are stored as this prefix plus
        /// the id.
        /// </summary>
        private string TaskNodePrefix => "key";
        /// <summary>
        /// 采集失败的任务列表
        /// </summary> 
        private string RestPluginNode => "UTask";
        /// <summary>
        /// Children whose name, with the prefix removed, is not a Guid are skipped. A missing or
        /// non-numeric ErrorCount or AddTime counts as 0. On any exception, the records read so far
        /// are discarded and an empty list is returned.
        /// </summary>
        private List<UTaskDetailInfo> GetErrorTaskNoWhitDelList()
        {
            var result = new List<UTaskDetailInfo>();
            try
            {
                var node = LocalPluginConfig.GetElement(RestPluginNode);
                if (node == null) return new List<UTaskDetailInfo>();
                var dic = new Dictionary<string, UTaskDetailInfo>();
                foreach (var uItemEl in node.Elements())
                {
                    // Replace removes every occurrence of the prefix, not just the leading one.
                    var key = uItemEl.Name.LocalName.Replace(TaskNodePrefix, "");
                    if (!Guid.TryParse(key, out var val)) continue;
                    var count = 0;
                    var tmp1 = uItemEl.Attribute("ErrorCount")?.Value;
                    if (int.TryParse(tmp1, out var tmp1Val))
                        count = tmp1Val;
                    var date = 0L;
                    var tmp2 = uItemEl.Attribute("AddTime")?.Value;
                    if (long.TryParse(tmp2, out var tmp2Val))
                        date = tmp2Val;
                    // Keying by the id string lets a later duplicate element overwrite an earlier
                    // one.
                    dic[key] = new UTaskDetailInfo() { TaskId = key, ErrorCount = count, AddTime = date.GetDateTimeFromUTC() };
                }
                result = dic.Values.ToList();
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Any existing elements for the task are dropped first. AddTime is reset to now on each
        /// call, so a retried task's age counts from its latest failure, not its first. Returns
        /// false on exception.
        /// </summary>
        public bool SaveTaskNo(string taskNo, int errorCount = 0)
        {
            try
            {
                var xml = LocalPluginConfig.GetElement(RestPluginNode);
                // With no stored node yet, a fresh one is built and saved.
                if (xml == null)
                    xml = new XElement(RestPluginNode);
                var name = TaskNodePrefix + taskNo;
                foreach (var item in xml.Elements(name))
                {
                    item.Remove();
                }
                var taskEl = new XElement(name);
                taskEl.SetAttributeValue("ErrorCount", errorCount);
                taskEl.SetAttributeValue("AddTime", DateTime.Now.GetUTCFromDateTime());
                xml.Add(taskEl);
                return LocalPluginConfig.SaveElement(xml);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A missing node means there is nothing to delete, so it reports success.
        /// </summary>
        private bool DeleteErrorTask(string fp)
        {
            try
            {
                var xml = LocalPluginConfig.GetElement(RestPluginNode);
                if (xml == null) return true;
                foreach (var item in xml.Elements(TaskNodePrefix + fp))
                {
                    item.Remove();
                }
                return LocalPluginConfig.SaveElement(xml);
            }
            catch
            {
                return false;
            }
        }

        public async void StartTask()
        {
            // Returns before touching the flag when there is nothing to retry.
            var errorTask = GetErrorTaskNoWhitDelList();
            if (!errorTask.Any()) return;
            var threadKey = "ErrorThread";
            // The flag is kept as the string "True" or "False". An unset entry converts to false.
            if (Convert.ToBoolean(GlobalCache.GetCache<string>(threadKey))) return;

            GlobalCache.SetCache(threadKey, true.ToString());
            try
            {
                try
                {
                    // The local resources are indexed by ResDetailInfo.Id so each task id can be
                    // looked up directly.
                    var thingInfoList = await MyAddDbUtil.GetAllLocalRes(true, DataType.图库);
                    var thingInfoDic = new Dictionary<string, LocalManagement.Models.ThingInfo>();
                    foreach (var x in thingInfoList)
                    {
                        thingInfoDic[x.ResDetailInfo.Id] = x;
                    }
                    foreach (var task in errorTask)
                    {
                        var cur = task.TaskId;
                        // The current time goes through the same UTC round trip as the stored
                        // AddTime, so both sides of the subtraction share that conversion.
                        var now = DateTime.Now.GetUTCFromDateTime().GetDateTimeFromUTC();
                        var days = (now - task.AddTime).TotalDays;
                        // A task is dropped after _maxErrorCount failures (10) or once three days
                        // have passed since its last save. Its multipart progress record is
                        // cleared as well.
                        if (task.ErrorCount >= _maxErrorCount || days >= 3)
                        {
                            DeleteErrorTask(cur);
                            new OssMultipartUploadUtil(cur, "").ClearSuccessPartRecord();
                            continue;
                        }

                        var isSuccess = false;
                        try
                        {
                            string fp;
                            var isZip = true;
                            // A continue inside this try still runs the finally with isSuccess
                            // false. A task whose resource is missing therefore gains an error
                            // count each pass until the limits above drop it. Such a continue also
                            // skips the delay.
                            if (!thingInfoDic.ContainsKey(cur))
                                continue;

                            var relpath = thingInfoDic[cur];
                            if (relpath.IsRelated)
                            {
                                var postTask = new List<string>();
                                foreach (var path in relpath.RendererList ?? new List<RendererPath>()) //相关文件的检测
                                {
                                    foreach (var y in path.Paths)
                                    {
                                        if (File.Exists(y) || Directory.Exists(y))
                                            postTask.Add(y);
                                    }
                                }
                                if (!postTask.Any())
                                    continue;

                                var files = ZipUtil.GetAllFiles(false, postTask.ToArray());
                                // Example: one existing path resolving to one file is uploaded as
                                // it is. isZip is false, so that file is kept after upload.
                                if (postTask.Count == 1 && files.Count == 1)
                                {
                                    fp = files.First();
                                    isZip = false;
                                }
                                else
                                {
                                    // An archive left in the temp folder by an earlier attempt is
                                    // reused without compressing again. A failed compression skips
                                    // the task.
                                    fp = Path.Combine(Path.GetTempPath(), cur + ".xml");
                                    if (!File.Exists(fp) && !ZipUtil.CompressFiles(fp, postTask.ToArray()))
                                        continue;
                                }
                            }
                            else
                            {
                                var relp = relpath.ResPath;
                                if (!Directory.Exists(relp))
                                    continue;
                                // The archive sits next to the resource folder, named after it
                                // with ".xml" appended.
                                fp = relp.TrimEnd('\\') + ".xml";
                                if (!File.Exists(fp) && !ZipUtil.CompressDirectory(fp, relp))
                                    continue;
                            }

                            isSuccess = await new OssMultipartUploadUtil(cur, fp).Start();
                            // Only archives made here are deleted. Source files uploaded directly
                            // are left alone.
                            if (isSuccess && isZip)
                                File.Delete(fp);
                        }
                        finally
                        {
                            if (isSuccess)
                            {
                                DeleteErrorTask(cur);
                            }
                            else
                            {
                                task.ErrorCount++;
                                SaveTaskNo(cur, task.ErrorCount);
                            }
                        }

                        // Waits _tastIntervalTime seconds between tasks.
                        await Task.Delay(_tastIntervalTime * 1000);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Error("上传task异常", "未知错误", e);
                }
            }
            finally
            {
                // Clearing the flag in finally lets later calls run even after an exception.
                GlobalCache.SetCache(threadKey, false.ToString());
            }
        }
    }
}
