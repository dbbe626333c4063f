/*
 * Maps each user title to a numeric code and, through its Description attribute, to a pack URI for
 * the badge image shown for that title. The codes fall into families: 0 is the base title, 1–10
 * are render levels, 11–20 are download levels and 21–26 are material-expert levels. The
 * declaration order differs from the numeric order, so converting a stored or received integer
 * depends only on the explicit values, never on where a member sits.
 */
using System.ComponentModel;

namespace PelneZa.Enums
{
    /// <summary>
    /// 用户称号
    /// </summary>
    public enum UserTitleEnums
    {
        /// <summary>
        /// The Description attribute holds a pack URI to the badge image; these URIs resolve only
        /// while the images stay embedded as resources in the PelneZa assembly.
        /// </summary>
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/BaseTitle.png")]
        BaseTitle = 0,//基础

        /// <summary>
        /// The image number runs one behind the level, so it equals the value minus 21: SR1 (21)
        /// uses SRLevel0.png and SR6 (26) uses SRLevel5.png.
        /// </summary>
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel0.png")]
        SR1 = 21,//素材达人V1
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel1.png")]
        SR2 = 22,//素材达人V2
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel2.png")]
        SR3 = 23,//素材达人V3
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel3.png")]
        SR4 = 24,//素材达人V4
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel4.png")]
        SR5 = 25,//素材达人V5
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/SRLevel5.png")]
        SR6 = 26,//素材达人V6

        /// <summary>
        /// All ten download levels point at the same DownloadTitle.png. The badge image alone
        /// cannot tell XZ1 from XZ10, so the level survives only in the numeric value 11–20.
        /// </summary>
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ1 = 11,//下载君v1
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ2 = 12,//下载君v2
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ3 = 13,//下载君v3
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ4 = 14,//下载君v4
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ5 = 15,//下载君v5
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ6 = 16,//下载君v6
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ7 = 17,//下载君v7
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ8 = 18,//下载君v8
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ9 = 19,//下载君v9
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/DownloadTitle.png")]
        XZ10 = 20,//下载君v10

        /// <summary>
        /// Although declared last, these hold the lowest values, 1–10, so casting 1 to this enum
        /// gives XR1. All ten share RenderTitle.png.
        /// </summary>
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR1 = 1,//渲染君v1
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR2 = 2,//渲染君v2
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR3 = 3,//渲染君v3
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR4 = 4,//渲染君v4
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR5 = 5,//渲染君v5
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR6 = 6,//渲染君v6
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR7 = 7,//渲染君v7
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR8 = 8,//渲染君v8
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR9 = 9,//渲染君v9
        [Description("pack://application:,,,/PelneZa;component/Images/DetailTitle/RenderTitle.png")]
        XR10 = 10,//渲染君v10
    }
}
