/*
 * Supplies render-related service addresses as static strings, and nothing here sends a request.
 * Most are fields built once at type initialization by appending a path to a base address from
 * PelneZa.ApiAddress (Render, Main or Service). The four properties instead rebuild their address
 * on every read and pick a path by comparing SoftwareItem.channel with "RalriLia", so a channel
 * value set after startup still takes effect.
 */
namespace RalriLia.Shared
{
    public class RenderUrl
    {
        /// <summary>
        /// A property rather than a field, so the channel is checked at each read instead of being
        /// fixed at type initialization.
        /// </summary>
        public static string CreateTaskUrl
        {
            get
            {
                // Only the "RalriLia" channel uses the New2 endpoint; every other channel,
                // including a null channel, gets the plain one.
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/createTask_New2";
                }
                else
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/createTask";
                }
            }
        }

        /// <summary>
        /// 出价
        /// </summary>
        public static string GetBidUrl = PelneZa.ApiAddress.Render + "api/Renders/getBidPrice?";

        /// <summary>
        /// 提交任务
        /// </summary>
        public static string SubmitTaskUrl = PelneZa.ApiAddress.Render + "api/Renders/submitTask";

        /// <summary>
        /// 列出任务
        /// </summary>
        public static string QueryTasksInRenderUrl = PelneZa.ApiAddress.Render + "api/Renders/queryTasksInRender";


        /// <summary>
        /// Same channel rule as CreateTaskUrl: New2 only for "RalriLia".
        /// </summary>
        public static string GetXrUserInfoUrl
        {
            get {
                // Re-evaluated on every read; for example, with channel "RalriLia" it returns the
                // Render base followed by api/Renders/queryUserTasks_New2.
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/queryUserTasks_New2";
                }
                else
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/queryUserTasks";
                }
            }
        }


        /// <summary>
        /// Follows the same channel rule: "RalriLia" gets the queryTasksInfo_New2 path, and any
        /// other value gets the plain queryTasksInfo path.
        /// </summary>
        public static string TasksInfoUrl
        {
            get {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/queryTasksInfo_New2";
                }
                else
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/queryTasksInfo";
                }
            }
        }

        /// <summary>
        /// The stop, start, restart-frame, delete, timeout, download-count and progress addresses
        /// are fixed fields on the render host with no channel variant.
        /// </summary>
        public static string StopTaskUrl = PelneZa.ApiAddress.Render + "api/Renders/stopTask";

        public static string StartTaskUrl = PelneZa.ApiAddress.Render + "api/Renders/startTask";


        public static string RestartFrameUrl = PelneZa.ApiAddress.Render + "api/Renders/restartFrame";

        public static string DeleteTaskUrl = PelneZa.ApiAddress.Render + "api/Renders/deleteTask";


        public static string SetTimeOutUrl = PelneZa.ApiAddress.Render + "api/Renders/reSetTimeout";

        public static string AddDownTimes = PelneZa.ApiAddress.Render + "api/Renders/addDownTimes";

        public static string TaskProcessUrl = PelneZa.ApiAddress.Render + "api/Renders/taskProcess";


        /// <summary>
        /// From here the addresses are built on the main API host rather than the render host,
        /// except renderConversion, which uses the Service host.
        /// </summary>
        public static string RenderLineInfo = PelneZa.ApiAddress.Main + "api/Renders/lineInfo";

        /// <summary>
        /// 修正区域坐标转换接口
        /// </summary>
        public static string renderConversion = PelneZa.ApiAddress.Service + "api/Renders/renderConversion";

        public static string RenderAd = PelneZa.ApiAddress.Main + "api/Renders/ad";

        public static string RenderActivity = PelneZa.ApiAddress.Main + "api/Renders/activity";

        //活动日志上报
        public static string ReportActivity = PelneZa.ApiAddress.Main + "api/Renders/reportActivity";

        /// <summary>
        /// 分发券
        /// </summary>
        public static string DistributeCoupon = PelneZa.ApiAddress.Main + "api/Renders/distributeCoupon";

        /// <summary>
        /// 计算欠渲
        /// </summary>
        public static string deductionForArrears
        {
            get {
                // Both branches return the same render-host address, so the channel does not
                // change this value.
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/deductionForArrears";
                }
                else
                {
                    return PelneZa.ApiAddress.Render + "api/Renders/deductionForArrears";
                }
            }
        }
    }
}
