using System.Collections.Generic;
using System.Net.Http;
using RalriLia.Shared;
using System.Security.Cryptography;
using PelneZa;

namespace RalriLia.Shared
{
    /// <summary>
    /// 创建任务传阿里云信息
    /// </summary>
    public class CreateTaskInfo
    {
        /// <summary>
        /// 别名ID列表，提量需要传
        /// </summary>
        public List<string> AliasTaskIdList { get; set; }
        /// <summary>
        /// 任务ID列表
        /// </summary>
        public List<long> TaskIdList { get; set; }
        /// <summary>
        /// 阿里云目录
        /// </summary>
        public string OssPath { get; set; }
        /// <summary>
        /// 阿里云Bucket
        /// </summary>
        public string OssBucket { get; set; }
        /// <summary>
        /// 阿里云域名
        /// </summary>
        public string OssDomain { get; set; }
    }
    /// <summary>
    /// Fields here are built once, on first use of the class. Properties with a getter rebuild
    /// their address from ApiAddress on every read. Code that changes ApiAddress at runtime only
    /// affects the getter members.
    /// </summary>
    public class RenderUrl
    {
        /// <summary>
        /// 创建任务url
        /// </summary>
        public static string CreateTaskUrl
        {
            // Reading ApiAddress.Render on each call lets this address follow the current base,
            // unlike SubmitTaskUrl or GetBidUrl, which keep the value from type initialisation.
            get
            {
                return ApiAddress.Render + "RenderTask/CreateTask";
            }
        }
        /// <summary>
        /// 提交任务url
        /// </summary>

        public static string SubmitTaskUrl = ApiAddress.Render + "RenderTask/SubmitTask";
        /// <summary>
        /// 获得竞价价格
        /// </summary>
        public static string GetBidUrl = ApiAddress.Render + "RenderTask/GetBid";

        /// <summary>
        /// 拉取任务
        /// </summary>
        public static string QueryTasksInRenderUrl = ApiAddress.Render + "FrameAllocate/QueryTasksInRender";

        /// <summary>
        /// 获取迅睿用户信息
        /// </summary>
        public static string GetXrUserInfoUrl
        {
            // The getter re-reads ApiAddress.Render, so this address follows the current base on
            // each read.
            get
            {
                return ApiAddress.Render + "xun/getXrUserInfo";
            }
        }

        /// <summary>
        /// 获取任务信息
        /// </summary>
        public static string TasksInfoUrl
        {
            // The getter re-reads ApiAddress.Render, so this address follows the current base,
            // while StopTaskUrl and the other fields do not.
            get
            {
                return ApiAddress.Render + "RenderTask/TasksInfo";
            }
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        public static string StopTaskUrl = ApiAddress.Render + "RenderTask/StopTask";

        /// <summary>
        /// 启动任务
        /// </summary>
        public static string StartTaskUrl = ApiAddress.Render + "RenderTask/StartTask";

        /// <summary>
        /// 续费
        /// </summary>
        public static string RestartFrameUrl = ApiAddress.Render + "RenderTask/RestartFrame";

        /// <summary>
        /// 任务删除
        /// </summary>
        public static string DeleteTaskUrl = ApiAddress.Render + "RenderTask/DeleteTask";

        /// <summary>
        /// 任务超时自动设置
        /// </summary>
        public static string SetTimeOutUrl = ApiAddress.Render + "RenderTask/SetTimeOut";

        /// <summary>
        /// 任务补量
        /// </summary>
        public static string AddDownTimes = ApiAddress.Render + "RenderTask/AddDownTimes";

        /// <summary>
        /// 上报任务进度
        /// </summary>
        public static string TaskProcessUrl = ApiAddress.Render + "RenderTask/TaskProcess";

        /// <summary>
        /// 上报线路信息
        /// </summary>
        public static string RenderLineInfo = ApiAddress.Main+"renderLine/speedTest";
        /// <summary>
        /// 上报转化
        /// </summary>
        public static string renderConversion = ApiAddress.Service+"renderConversion/RegisterRenderConversion";
        /// <summary>
        /// 获取广告信息
        /// </summary>
        public static string RenderAd = ApiAddress.Main + "render/renderAd";
        /// <summary>
        /// 客户端自动医降欠费故障扣费
        /// </summary>
        public static string deductionForArrears
        {
            // The getter reads ApiAddress.Main on each call. RenderAd, RenderActivity and the
            // other Main-based fields keep the base they were given when the type was first used.
            get
            {
                return ApiAddress.Main + "render/deductionForArrears";
            }
        }

        /// <summary>
        /// 获取活动信息
        /// </summary>
        public static string RenderActivity = ApiAddress.Main+"Render/RenderActivity";
        /// <summary>
        /// 上报完成任务活动信息
        /// </summary>
        public static string ReportActivity = ApiAddress.Main+ "Render/ReportActivity";
        /// <summary>
        /// 领取优惠券
        /// </summary>
        public static string DistributeCoupon = ApiAddress.Main + "render/DistributeCoupon";
    }
}
