/*
 * Builds the API addresses that the render client calls for task likes, search, details and tags,
 * plus share and comment paths. Each getter recomputes its URL on every read from Global.IsCom and
 * Common.GetProductCode, then joins the chosen path onto ApiAddress.Main with Common.JoinUrl. The
 * result can change between reads if either input changes. The static fields below the getters
 * hold fixed strings instead and are not joined with the base address here.
 */
using PelneZa;

namespace RalriLia.Shared.Render
{
    public class ResUrl
    {
        /// <summary>
        /// The product path is used only when IsCom is true and a product code exists. Every other
        /// case, including IsCom being false, falls back to the template count path.
        /// </summary>
        public static string LikeCountUrl
        {
            get
            {
                if (Global.IsCom && Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/likes/{Common.GetProductCode}/count/all");
                }

                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/likes/template/count/all");
            }
        }

        public static string SotuUrl
        {
            get
            {
                // IsCom is checked first, so with IsCom false the product code is never read and
                // the render3x search path is returned. The Com paths keep the same jsonUserInReq
                // query flag.
                if (!Global.IsCom)
                    return Common.JoinUrl(ApiAddress.Main, $"render3x/api/web/create_tasks/search/stutu?jsonUserInReq=true");

                if (Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/{Common.GetProductCode}/search/stutu?jsonUserInReq=true");
                }

                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/template/search/stutu?jsonUserInReq=true");
            }
        }

        /// <summary>
        /// Unlike the getters, these are plain mutable static fields that keep whatever was last
        /// assigned. DetailUrl starts empty.
        /// </summary>
        public static string DetailUrl = "";

        public static string detailResInfo
        {
            get
            {
                // With IsCom false this asks for one page: offset 0, at most 100 tasks.
                if (!Global.IsCom)
                    return Common.JoinUrl(ApiAddress.Main, $"render3x/api/web/create_tasks?offset=0&limit=100");

                if (Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/{Common.GetProductCode}");
                }
                return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/template/1720757852730");
            }
        }

        public static string TagList
        {
            get
            {
                // This differs from the AddTag, DelTag and EditTag product paths only by the extra
                // find segment.
                if (Global.IsCom && Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/find/{Common.GetProductCode}/tags");
                }
                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/template/tags");
            }
        }

        public static string AddTag
        {
            get
            {
                // AddTag, DelTag and EditTag return identical URLs in both branches, so the
                // address alone does not tell the three operations apart.
                if (Global.IsCom && Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/{Common.GetProductCode}/tags");
                }
                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/template/tags");
            }
        }
        public static string DelTag
        {
            get
            {
                if (Global.IsCom && Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/{Common.GetProductCode}/tags");
                }
                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/template/tags");
            }
        }

        public static string EditTag
        {
            get
            {
                if (Global.IsCom && Common.GetProductCode != null)
                {
                    return Common.JoinUrl(ApiAddress.Main, $"api/web/create_tasks/product/{Common.GetProductCode}/tags");
                }
                return Common.JoinUrl(ApiAddress.Main, $"prduct/api/web/create_tasks/template/tags");
            }
        }

        public static string DetailDynamicInfo = "";
        public static string DetailRecommend = "";
        public static string correct = "";
        /// <summary>
        /// Unlike the paths below it, this one starts with a slash.
        /// </summary>
        public static string compareShare = "/user/share/short-links";
        public static string shareDetail = "";

        /// <summary>
        /// These strings have no $, so {user_id}, {share_id} and {comment_id} stay literal text,
        /// and a caller must substitute them before sending a request.
        /// </summary>
        public static string userFollow = "api/web/share/{user_id}/follow";
        public static string commentList = "api/web/share/{share_id}/comment/list";
        public static string commentAnswersList = "api/web/comment/comments/this/{comment_id}";
        public static string comment = "api/web/share/{share_id}/comment";
        public static string commentLike = "api/web/share/comment/{comment_id}/like";
        public static string commentUpImage = "api/web/share/upload/image";

    }
}
