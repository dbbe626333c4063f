/*
 * Keeps process-wide static collections for render log uploads. Pending 1.0 and 3.x upload entries
 * wait in UploadRender1Lst and UploadRender3xLst. Render1Enqueue and Render3xEnqueue move every
 * entry for one task id out of the matching list, under a lock on that list, and then push those
 * entries onto queue1 or queue3x. Separate lists hold failed downloads and the ids of cancelled
 * tasks, and IsCancelUpload checks the cancelled ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace PelneZa.Business.Render
{
    /// <summary>
    /// 渲染数据，全局缓存
    /// </summary>
    public abstract class RenderData
    {
        /// <summary>
        /// 渲染云日志上传任务列表（不用实时）
        /// </summary>
        public static List<UploadRenderInfo> UploadRender1Lst = new List<UploadRenderInfo>();
        /// <summary>
        /// This is the 3.x list of pending entries. Render3xEnqueue locks on this list instance, so
        /// any other code that changes it should lock on the same object.
        /// </summary>
        public static List<UploadRenderInfo> UploadRender3xLst = new List<UploadRenderInfo>();
        public static List<RenderDownloadInfo> downloadFail1Infos = new List<RenderDownloadInfo>();
        public static List<RenderDownloadInfo> downloadFail3Infos = new List<RenderDownloadInfo>();
        /// <summary>
        /// These lists hold the ids of cancelled tasks. IsCancelUpload returns true when either
        /// list contains the id.
        /// </summary>
        public static List<long> DeleteUpload1Lst = new List<long>();
        public static List<long> DeleteUpload3xLst = new List<long>();
        public static List<string> RarTaskLst = new List<string>();
        /// <summary>
        /// These queues receive the entries moved out of the pending lists. ConcurrentQueue lets
        /// the enqueue methods add to them after the list lock has been released.
        /// </summary>
        public static ConcurrentQueue<UploadRenderInfo> queue1 = new ConcurrentQueue<UploadRenderInfo>();
        public static ConcurrentQueue<UploadRenderInfo> queue3x = new ConcurrentQueue<UploadRenderInfo>();


        /// <summary>
        /// 质检服务可用的单数与其配置
        /// </summary>
        public static int QCUsableOddNumber;
        public static object QCServiceConfig;

        /// <summary>
        /// 添加1.0渲染上传队列
        /// </summary>
        public static void Render1Enqueue(long taskId)
        {
            // FindAll runs under the same lock as the removal; it
            // returns an empty list, never null, when no entry has this task id.
            List<UploadRenderInfo> uploadRender1List;
            lock (UploadRender1Lst)
            {
                uploadRender1List = UploadRender1Lst.FindAll(o => o.TaskId == taskId);
                foreach (UploadRenderInfo uploadRenderInfo in uploadRender1List)
                {
                    UploadRender1Lst.Remove(uploadRenderInfo);
                }
            }
            // FindAll never returns null, so the empty count is the case that matters here: no
            // pending entry had this id, and the queue is left unchanged.
            if (uploadRender1List == null || uploadRender1List.Count == 0)
            {
                return;
            }
            // The entries are enqueued in list order. For example, if the list holds entries for
            // tasks 7, 9 and 7, Render1Enqueue(7) queues both 7 entries in that order and leaves
            // only 9 pending.
            foreach (UploadRenderInfo uploadRenderInfo in uploadRender1List)
            {
                queue1.Enqueue(uploadRenderInfo);
            }
        }

        /// <summary>
        /// 添加3.x渲染上传队列
        /// </summary>
        public static void Render3xEnqueue(long taskId)
        {
            // This mirrors Render1Enqueue, but it uses the 3.x list, its lock and queue3x.
            List<UploadRenderInfo> uploadRender3xList;
            lock (UploadRender3xLst)
            {
                uploadRender3xList = UploadRender3xLst.FindAll(o => o.TaskId == taskId);
                foreach (UploadRenderInfo uploadRenderInfo in uploadRender3xList)
                {
                    UploadRender3xLst.Remove(uploadRenderInfo);
                }
            }
            if (uploadRender3xList == null || uploadRender3xList.Count == 0)
            {
                return;
            }
            foreach (UploadRenderInfo uploadRenderInfo in uploadRender3xList)
            {
                queue3x.Enqueue(uploadRenderInfo);
            }
        }

        /// <summary>
        /// 是否取消渲染任务
        /// </summary>
        public static bool IsCancelUpload(long taskId)
        {
            // A task id found in either list counts as cancelled, whichever version queued it.
            return DeleteUpload1Lst.Contains(taskId) || DeleteUpload3xLst.Contains(taskId);
        }
    }
}
