/*
 * Supplies request URLs for render operations, mostly through Config.ApiAddress.GetUrl under the
 * Render3x API. Plain static fields compute their URL once when the type is first initialized. The
 * properties recompute on each read from UserInfo.Instance login or education state and from
 * MdlRender3x's RenderId, so the same property can yield different endpoints as that state
 * changes.
 */
using RalriLia.Shared.Config;
using RalriLia.Shared.MdlRender;

namespace RalriLia.Shared.Render
{
    public abstract class Render3xUrl
    {
        /// <summary>
        /// A logged-in user with no RenderId set gets the support endpoint. A user who is not
        /// logged in, or one with a RenderId, gets createtask.
        /// </summary>
        public static string CreateTaskUrl
        {
            get
            {
                //匿名用户混用
                if (UserInfo.Instance.IsLogin && MdlRender3x.MdlRender3x.Instance.RenderId == null)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Render3x, "support");
                }
                return Config.ApiAddress.GetUrl(Config.Api.Render3x, "createtask");
            }
        }

        /// <summary>
        /// Static fields like this one are evaluated once at type initialization, so later login
        /// changes never alter them.
        /// </summary>
        public static string ReSubmitTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "resubmitTask");

        #region 渲染

        /// <summary>
        /// 提交任务url
        /// </summary>
        public static string SubmitTaskUrl
        {
            // Logged-in users get the literal relative string, not passed through GetUrl like
            // every other member here; anonymous users get the full Render3x URL.
            get
            {
                if (UserInfo.Instance.IsLogin)
                {
                    return "render/submittask";
                }
                else //匿名用户
                {
                    //匿名用户混用
                    return Config.ApiAddress.GetUrl(Config.Api.Render3x, "submitTask");
                }
            }
        }

        /// <summary>
        /// 渲染工具中任务列表Url
        /// </summary>
        public static string RefTaskListUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "reftasklist");

        /// <summary>
        /// 获取任务列表url
        /// </summary>
        public static string GetRenderListUrl
        {
            get
            {
                // Education status is checked first, so an education account gets proRep/tasklist
                // even when not logged in; otherwise login picks render/tasklist or the anon
                // route.
                if (UserInfo.Instance.IsEducation)
                {
                    //老师
                    return Config.ApiAddress.GetUrl(Config.Api.Render3x, "proRep/tasklist");
                }
                else
                {
                    //学生 非登录
                    if (UserInfo.Instance.IsLogin)
                    {
                        return Config.ApiAddress.GetUrl(Config.Api.Render3x, "render/tasklist"); ;
                    }
                    else
                    {
                        return Config.ApiAddress.GetUrl(Config.Api.Render3x, "anon/render/tasklist");
                    }
                }
            }
        }

        /// <summary>
        /// 停止任务URL
        /// </summary>
        public static string StopTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "stopTask");

        /// <summary>
        /// 删除任务 Url
        /// </summary>
        public static string DeleteTaskUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "delTask");

        /// <summary>
        /// 获取渲染超时url
        /// </summary>
        public static string GetRenderTimeOutUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "getTimeout");

        /// <summary>
        /// 设置超时url
        /// </summary>
        public static string SetRenderTimeOutUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "setTimeout");

        /// <summary>
        /// 打标记接口
        /// </summary>
        public static string OssMarkUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "modifyObjTag");

        /// <summary>
        /// 任务出错上传接口
        /// </summary>
        public static string UpdateErrUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "renderErrMsg");

        /// <summary>
        /// 获取任务列表
        /// </summary>
        public static string BackFeeTaskUrl
        {
            // Login alone picks between the signed-in and anon fee task list routes; RenderId is
            // not consulted here.
            get
            {
                if (UserInfo.Instance.IsLogin)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Render3x, "render/feetasklist");
                }
                return Config.ApiAddress.GetUrl(Config.Api.Render3x, "anon/render/feetasklist");
            }
        }


        /// <summary>
        /// 重新渲染用户子任务信息接口
        /// </summary>
        public static string ReRenderUserSubTaskUrl
        {
            // Same condition as CreateTaskUrl: only a logged-in user without a RenderId gets
            // render/carryonrender. Everyone else, including logged-in users with a RenderId, gets
            // the anon route.
            get
            {
                //请求3.x渲染
                if (UserInfo.Instance.IsLogin && MdlRender3x.MdlRender3x.Instance.RenderId == null)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Render3x, "render/carryonrender");
                }
                return Config.ApiAddress.GetUrl(Config.Api.Render3x, "anon/render/carryonrender");
            }
        }

        /// <summary>
        /// 获取成员次数和线路单价的url
        /// </summary>
        public static string DownloadTaskCountUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "donwloadTaskCount");

        /// <summary>
        /// 获取成员次数和线路单价的url
        /// </summary>
        public static string GetLineUrl = Config.ApiAddress.GetUrl(Config.Api.Render3x, "getLineInfo");

        /// <summary>
        /// 获取渲染规则链接
        /// </summary>
        public static string MachineRule
        {
            // Passes Config.Api.Main to GetUrl instead of Render3x, and login alone chooses the
            // signed-in or anon task list path.
            get
            {
                if (UserInfo.Instance.IsLogin)
                {
                    return Config.ApiAddress.GetUrl(Config.Api.Main, "render/tasklist");
                }
                return Config.ApiAddress.GetUrl(Config.Api.Main, "anon/render/tasklist");
            }
        }
        #endregion
    }
}
