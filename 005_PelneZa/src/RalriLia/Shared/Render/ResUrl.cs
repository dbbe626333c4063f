/*
 * Builds endpoint addresses by putting ApiAddress.Main in front of fixed paths for detail, image,
 * compare, follow, comment and tag requests. The static constructor fills the public fields once.
 * LikeCountUrl, SotuUrl and detailResInfo read DetailDynamicInfo each time they are accessed, so
 * they pick up any later change to that field. The tag properties read ApiAddress.Main on every
 * access.
 */
using PelneZa;

namespace RalriLia.Shared.Render
{
    public class ResUrl
    {

        //渲染图系统
        public static string DetailUrl;
        public static string DetailDynamicInfo;
        public static string DetailRecommend;
        public static string correct;
        public static string compareShare;
        public static string shareDetail;
        public static string userFollow;
        public static string commentList;
        public static string commentAnswersList;
        public static string comment;
        public static string commentLike;
        public static string commentUpImage;

        public static string LikeCountUrl
        {
            get
            {
                // DetailDynamicInfo already ends in "?id=", so the appended value becomes the id.
                return Render.ResUrl.DetailDynamicInfo;
            }
        }

        public static string SotuUrl
        {
            get
            {
                // Same base as LikeCountUrl, so "d" is added as a further parameter after the
                // existing "?id=".
                return Render.ResUrl.DetailDynamicInfo + "&d=";
            }
        }

        public static string detailResInfo
        {
            get
            {
                // Returns the same address as LikeCountUrl, the images address ending in "?id=".
                return Render.ResUrl.DetailDynamicInfo;
            }
        }
        /// <summary>
        /// The address ends in "?resId=", so callers append a resource id. AddTag, DelTag and
        /// EditTag have no query key.
        /// </summary>
        public static string TagList => ApiAddress.Main + "api/tag/tagList?resId=";

        public static string AddTag => ApiAddress.Main + "api/tag/addTag";

        public static string DelTag => ApiAddress.Main + "api/tag/delTag";

        public static string EditTag => ApiAddress.Main + "api/tag/editTag";

        /// <summary>
        /// Runs once, before the first access to any static member, so the fields are set before
        /// they are read. No separator is added, so if Main ends with "/", DetailUrl becomes Main
        /// plus "api/bimExtension/detail?id=".
        /// </summary>
        static ResUrl()
        {
            Render.ResUrl.DetailUrl = ApiAddress.Main + "api/bimExtension/detail?id=";
            Render.ResUrl.DetailDynamicInfo = ApiAddress.Main + "api/bimExtension/images?id=";
            Render.ResUrl.DetailRecommend = ApiAddress.Main + "api/bimExtension/recommend?id=";
            Render.ResUrl.correct = ApiAddress.Main + "api/bimExtension/correct?id=";
            Render.ResUrl.compareShare = ApiAddress.Main + "api/compare/generateCompare";
            Render.ResUrl.shareDetail = ApiAddress.Main + "api/compare/analysis";
            Render.ResUrl.userFollow = ApiAddress.Main + "api/follows/isFollow?authuid=";
            // The 2 is a fixed path segment, and callers append the form key after "form_key=".
            Render.ResUrl.commentList = ApiAddress.Main + "api/comment/list/2?form_key=";
            Render.ResUrl.commentAnswersList = ApiAddress.Main + "api/comment/list/2/replys?commentId=";
            Render.ResUrl.comment = ApiAddress.Main + "api/comment/insert/2";
            Render.ResUrl.commentLike = ApiAddress.Main + "api/comment/insert/3";
            Render.ResUrl.commentUpImage = ApiAddress.Main + "api/comment/uploadImg";
        }

    }
}
