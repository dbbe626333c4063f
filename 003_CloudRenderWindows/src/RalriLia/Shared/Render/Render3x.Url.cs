namespace RalriLia.Shared.Render
{
    public abstract class Render3xUrl
    {
        /// <summary>
        /// "RalriLia" uses the v3_1 create endpoint; other channels use v3_0.
        /// </summary>
        public static string CreateTaskUrl
        {
            get
            {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render3x + "api/ue/v3_1/Render/CreateRenderTask";
                }
                else
                {
                    return PelneZa.ApiAddress.Render3x + "api/ue/v3_0/Render/CreateRenderTask";
                }
            }
        }

        /// <summary>
        /// Empty string for any channel other than "RalriLia"; callers must check for empty before
        /// sending.
        /// </summary>
        public static string SubmitTaskUrl
        {
            get
            {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render3x + "api/ue/v3_1/renders/task_submit"; ;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 重新提交一个任务
        /// </summary>
        public static string ReSubmitTaskUrl = "api/ue/v3_1/renders/task_resubmit";

        /// <summary>
        ///刷新任务
        /// </summary>
        public static string RefTaskListUrl = "api/ue/v3_0/Renders/TaskList";

        /// <summary>
        /// 获取任务
        /// </summary>
        public static string GetRenderListUrl
        {
            // Returns an empty string outside the "RalriLia" channel.
            get {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Render3x + "api/ue/v3_1/renders/task_list";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        public static string StopTaskUrl = "api/ue/v3_1/renders/task_stop";

        /// <summary>
        /// 删除任务
        /// </summary>
        public static string DeleteTaskUrl = "api/ue/v3_1/renders/task_delete";

        /// <summary>
        /// 获取渲染超时设置列表
        /// </summary>
        public static string GetRenderTimeOutUrl = "api/ue/v3_1/Renders/GetTimeOut";

        /// <summary>
        /// 接口地址，设置渲染节点超时与否，后台将依据此类标记判断任务将在下一个限时循环中超时
        /// </summary>
        public static string SetRenderTimeOutUrl = "api/ue/v3_1/Renders/SetTimeOut";

        /// <summary>
        /// 设置结果帧OSS上传成功标记
        /// </summary>
        public static string OssMarkUrl = "/api/v3_1/Renders/OssMark";

        /// <summary>
        /// 返还费用
        /// </summary>
        public static string BackFeeTaskUrl
        {
            // Relative path for "RalriLia"; empty string for other channels.
            get {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return "api/ue/v3_1/renders/task_return";
                }
                else
                {
                    return "";
                }
            }
        }

       

        /// <summary>
        /// 更新报错
        /// </summary>
        public static string UpdateErrUrl = "api/ue/renders/Updateerr";

        /// <summary>
        /// 重渲染
        /// </summary>
        public static string ReRenderUserSubTaskUrl
        {
            // Relative path for "RalriLia" only; other channels get an empty string.
            get {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return "api/ue/v3_1/renders/task_rerender";
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// An absolute address on the main API, not the render host; empty outside "RalriLia".
        /// </summary>
        public static string MachineRule
        {
            get {
                if (SoftwareItem.channel == "RalriLia")
                {
                    return PelneZa.ApiAddress.Main + "api/enterpriseInfo/machineRule";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 下载次数
        /// </summary>
        public static string DownloadTaskCountUrl = "api/ue/v3_1/Renders/addDownloadCount";

        /// <summary>
        /// 获取节点排队中任务和节点数
        /// </summary>
        public static string GetLineUrl = PelneZa.ApiAddress.Render3x + "api/ue/v3_1/renders/line";
    }
}
