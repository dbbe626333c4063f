/*
 * Supplies server endpoint addresses as static strings, each formed by appending a fixed path to
 * PelneZa.ApiAddress.Main. Two forms are mixed: read-only properties that rebuild the address on
 * each access, and static fields that build it once. Callers read them directly, and the class
 * holds no other state and needs no instance.
 */
using System;

namespace RalriLia.Shared.Render
{
    public class ResUrl
    {
        /// <summary>
        /// Getter properties rebuild the address on every read, so they pick up the current
        /// PelneZa.ApiAddress.Main value.
        /// </summary>
        public static string LikeCountUrl
        {
            // Trim('?') binds to the path literal before the + runs, so it strips a leading or
            // trailing '?' from the path only, never from the base address or the joined result.
            get { return PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/GetWeixinMenInfo".Trim('?'); }
        }

        public static string SotuUrl
        {
            get { return PelneZa.ApiAddress.Main + "/cms/SearchSotu".Trim('?'); }
        }


        public static string detailResInfo
        {
            get { return PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/detailResInfo".Trim('?'); }
        }


        /// <summary>
        /// Unlike the properties, these fields are set once, when the class is first initialized,
        /// so they keep whatever PelneZa.ApiAddress.Main held at that moment and ignore any later
        /// change to it.
        /// </summary>
        public static string DetailUrl = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/Detail".Trim('?');

        public static string DetailDynamicInfo = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/DetailDynamicInfo".Trim('?');

        public static string DetailRecommend = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/Recommended".Trim('?');

        public static string correct = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/Caption".Trim('?');

        /// <summary>
        /// This is the only address here under /api rather than /cms.
        /// </summary>
        public static string compareShare = PelneZa.ApiAddress.Main + "/api/CreateSharingRecords/CompareCreateShareLink".Trim('?');//比对分享

        public static string shareDetail = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/shareDetail".Trim('?');//分享滚动图片


        public static string userFollow = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/userFollow".Trim('?');//关注

        public static string commentList = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/commentList".Trim('?');//评论

        public static string commentAnswersList = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/commentAnswersList".Trim('?');//回复评论

        public static string comment = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/comment".Trim('?');//提交评论

        public static string commentLike = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/commentLike".Trim('?');//评论点赞

        public static string commentUpImage = PelneZa.ApiAddress.Main + "/cms/detailWeixinMenAllInfo/commentUpImage".Trim('?');//评论上传图片

        /// <summary>
        /// The tag addresses are properties again, so like the first three they follow the current
        /// PelneZa.ApiAddress.Main.
        /// </summary>
        public static string TagList { get { return PelneZa.ApiAddress.Main + "/tags/TagList".Trim('?'); } }//标签列表
        public static string AddTag { get { return PelneZa.ApiAddress.Main + "/tags/AddTag".Trim('?'); } }//添加标签
        public static string DelTag { get { return PelneZa.ApiAddress.Main + "/tags/DelTag".Trim('?'); } }//删除标签
        public static string EditTag { get { return PelneZa.ApiAddress.Main + "/tags/EditTag".Trim('?'); } }//编辑标签

    }


}
