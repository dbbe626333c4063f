/*
 * Supplies request URLs for render and task operations and for several Main and Service API calls,
 * all built through Config.ApiAddress.GetUrl. Static fields are fixed at type initialization. The
 * properties re-read Config.UserInfo, Config.UserDetail.UserDetailInfo and MdlRender's RenderId on
 * each access. Several properties switch to an admin endpoint only when the user is an admin and
 * UserDetailInfo is set.
 */
namespace RalriLia.Shared
{
    public class RenderUrl
    {
        public static string GetBidUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "bid");

        /// <summary>
        /// Same rule as the Render3x version but reads MdlRender's RenderId: logged in with no
        /// RenderId yields support, anything else createTask.
        /// </summary>
        public static string CreateTaskUrl
        {
            get
            {
                if (Config.UserInfo.Instance.IsLogin && MdlRender.MdlRender.Instance.RenderId == null)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "support");
                }
                return Config.ApiAddress.GetUrl(Config.Api.Render, "createTask");
            }
        }

        /// <summary>
        /// Unlike Render3xUrl.SubmitTaskUrl, this does not vary with login state.
        /// </summary>
        public static string SubmitTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "submitTask");

        public static string QueryTasksInRenderUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "tasksInRenderQuery");

        public static string StopTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "stopTask");

        public static string StartTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "startTask");

        public static string RestartFrameUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "restartFrame");

        public static string DeleteTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "deleteTasks");

        public static string SetTimeOutUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "setTimeout");

        public static string AddDownTimes = Config.ApiAddress.GetUrl(Config.Api.Render, "addDowntimes");

        public static string TaskProcessUrl = Config.ApiAddress.GetUrl(Config.Api.Render, "taskProcess");

        /// <summary>
        /// Uses the Main API, unlike the Render entries above it.
        /// </summary>
        public static string RenderLineInfo = Config.ApiAddress.GetUrl(Config.Api.Main, "renderLineInfo");

        public static string renderConversion = Config.ApiAddress.GetUrl(Config.Api.Service, "renderconversion");

        public static string RenderAd = Config.ApiAddress.GetUrl(Config.Api.Main, "renderad");

        public static string RenderActivity = Config.ApiAddress.GetUrl(Config.Api.Main, "renderactivity");

        public static string ReportActivity = Config.ApiAddress.GetUrl(Config.Api.Main, "reportactivity");

        public static string DistributeCoupon = Config.ApiAddress.GetUrl(Config.Api.Main, "distributecoupont");

        public static string GetXrUserInfoUrl
        {
            get
            {
                // Non-admins always get xrShopsInfo. An admin gets xrUserInfo only when
                // UserDetailInfo is non-null, and otherwise also gets xrShopsInfo.
                if (!Config.UserInfo.Instance.IsAdmin)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "xrShopsInfo");
                }

                //管理员
                if (Config.UserDetail.UserDetailInfo == null)
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "xrShopsInfo");
                else
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "xrUserInfo");
            }
        }



        public static string TasksInfoUrl
        {
            get
            {
                // An admin with UserDetailInfo set gets allTasksInfo. Every other combination,
                // including an admin whose detail is null, falls through to tasksInfo.
                if (Config.UserInfo.Instance.IsAdmin)
                {
                    if (Config.UserDetail.UserDetailInfo != null)
                    {
                        return Config.ApiAddress.GetUrl(Config.Api.Render, "allTasksInfo");
                    }
                }

                return Config.ApiAddress.GetUrl(Config.Api.Render, "tasksInfo");
            }
        }

        public static string deductionForArrears
        {
            get
            {
                // Same admin-and-detail test as TasksInfoUrl, choosing adminMachineRule over
                // machineRule.
                if (Config.UserInfo.Instance.IsAdmin && Config.UserDetail.UserDetailInfo != null)
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "adminMachineRule");
                else
                    return Config.ApiAddress.GetUrl(Config.Api.Render, "machineRule");
            }
        }
    }
}
