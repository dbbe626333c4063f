/*
 * Lists application kinds with explicit, non-sequential values. The online, local and project
 * entries each carry a Remark group text and a Chinese Description; six share OnlineManagement and
 * seven share LocalManagement.
 */
using System.ComponentModel;
using PelneZa.Enums;

namespace PelneZa
{
    /// <summary>
    /// 应用程序类型
    /// </summary>
    public enum AppType
    {
        [Remark("FirstPage")]
        [Description("青禾库首页")]
        HomePage = 0,

        [Remark("OnlineManagement")]
        [Description("在线3D模")]
        OnlineModel = 1,

        [Remark("OnlineManagement")]
        [Description("在线SU模")]
        OnlineSU = 2,

        [Remark("OnlineManagement")]
        [Description("在线材质")]
        OnlineMt = 3,

        [Remark("OnlineManagement")]
        [Description("在线贴图")]
        OnlineImg = 4,

        [Remark("OnlineManagement")]
        [Description("在线灯光")]
        OnlineLight2 = 5,

        [Remark("OnlineManagement")]
        [Description("在线光域网")]
        OnlineLight = 6,

        [Remark("CloudRenderWindows")]
        [Description("云渲染")]
        CloudRenderWindows = 7,

        [Remark("Panorama")]
        [Description("VR全景")]
        Panorama = 8,

        /// <summary>
        /// Local values start at 101 but do not follow declaration order: LocalSU is 106 while the
        /// next member, LocalMt, is 102. Member order says nothing about numeric order.
        /// </summary>
        [Remark("LocalManagement")]
        [Description("本地模型")]
        LocalModel = 101,

        [Remark("LocalManagement")]
        [Description("本地SU")]
        LocalSU = 106,

        [Remark("LocalManagement")]
        [Description("本地材质")]
        LocalMt = 102,

        [Remark("LocalManagement")]
        [Description("本地贴图")]
        LocalImg = 105,

        [Remark("LocalManagement")]
        [Description("本地光域网")]
        LocalLight2 = 103,

        [Remark("LocalManagement")]
        [Description("本地灯光")]
        LocalLight = 107,

        [Remark("LocalManagement")]
        [Description("本地灵感")]
        LocalInspiration = 120,

        /// <summary>
        /// Project is 15, which places it between the online range 0–8 and the local range.
        /// </summary>
        [Remark("Project")]
        [Description("项目文件")]
        Project = 15,

        /// <summary>
        /// Members from here on have no attributes. Those after this one take implicit values,
        /// MainModule 201 through PhotoEditor 209, so inserting a member renumbers all later ones.
        /// </summary>
        OnlineHandheldGame = 200,
        MainModule,
        MaxWorkshop,
        PaymentCard,
        Test,
        Find,
        CreateCenter,
        Promote,
        Tools,
        PhotoEditor,
    }
}
