/*
 * Holds the addresses of the render-task, distribution and cluster endpoints. Each address appends
 * a route path to ApiAddress.Render3x, except one literal absolute address. Members written as
 * plain static fields are computed once, when the type is first initialized, so they keep the base
 * address seen at that moment. Members written as property getters rebuild the string on each
 * read, so they follow the current base. Callers read them by class name, because the abstract
 * class holds only static members.
 */
using RalriLia.Shared;
using PelneZa;
using System.Net.Http;

namespace RalriLia.Shared.Render
{
    public abstract class Render3xUrl
    {
        /// <summary>
        /// 创建任务
        /// </summary>
        public static string CreateTaskUrl
        {
            get
            {
                // This concatenates on every read. If ApiAddress.Render3x changes after
                // initialization, this URL follows the change, while field-style members such as
                // ReSubmitTaskUrl keep the old base.
                return ApiAddress.Render3x + "RenderTask/CreateTask";
            }
        }
        /// <summary>
        /// 重新提交任务
        /// </summary>
        public static string ReSubmitTaskUrl = ApiAddress.Render3x + "RenderTask/ReSubmit";
        /// <summary>
        /// 提交任务
        /// </summary>
        public static string SubmitTaskUrl
        {
            get
            {
                return ApiAddress.Render3x + "RenderTask/SubmitTask";
            }
        }
        /// <summary>
        /// 获取任务列表
        /// </summary>
        public static string GetRenderListUrl
        {
            get
            {
                return ApiAddress.Render3x + "RenderTask/GetRenderList";
            }
        }

        /// <summary>
        /// 拉取任务
        /// </summary>
        public static string RefTaskListUrl = ApiAddress.Render3x + "RenderDistribute/RefTaskList";


        /// <summary>
        /// 停止任务
        /// </summary>
        public static string StopTaskUrl = ApiAddress.Render3x + "RenderTask/StopTask";

        /// <summary>
        /// 任务删除
        /// </summary>
        public static string DeleteTaskUrl = ApiAddress.Render3x + "RenderTask/DeleteTask";

        /// <summary>
        /// 获取任务超时时间
        /// </summary>
        public static string GetRenderTimeOutUrl = ApiAddress.Render3x + "RenderTask/GetRenderTimeOut";

        /// <summary>
        /// 设置任务超时自动设置
        /// </summary>
        public static string SetRenderTimeOutUrl = ApiAddress.Render3x + "RenderTask/SetRenderTimeOut";

        /// <summary>
        /// 标记oss文件分块完成
        /// </summary>
        public static string OssMarkUrl = ApiAddress.Render3x + "RenderTask/OssMark";

        /// <summary>
        /// 报告错误
        /// </summary>
        public static string UpdateErrUrl = ApiAddress.Render3x + "RenderTask/UpdateErr";

        /// <summary>
        /// 回退任务
        /// </summary>
        public static string BackFeeTaskUrl
        {
            get
            {
                return ApiAddress.Render3x + "RenderTask/BackFeeTask";
            }
        }

        /// <summary>
        /// 用户重渲任务
        /// </summary>
        public static string ReRenderUserSubTaskUrl
        {
            get
            {
                // This is rebuilt per read like the other getters. In contrast,
                // DownloadTaskCountUrl above is a fixed literal that never depends on
                // ApiAddress.Render3x.
                return ApiAddress.Render3x + "RenderTask/ReRenderUserSubTask";
            }
        }
        /// <summary>
        ///  客户端获取的任务下载数量上报接口
        /// </summary>
        public static string DownloadTaskCountUrl = "http://renderdbapi.example/api/RenderDistribute/UpDownStatus";
        /// <summary>
        /// 获取线路
        /// </summary>
        public static string GetLineUrl = ApiAddress.Render3x + "Clusters/GetLine";
        /// <summary>
        /// 获取机架协议
        /// </summary>
        public static string MachineRule
        {
            get
            {
                // Like the other getters, this returns a freshly concatenated string on each call,
                // so compare results by value, not by reference.
                return ApiAddress.Render3x + "Clusters/MachineRule";
            }
        }
    }
}
