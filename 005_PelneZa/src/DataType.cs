/*
 * Enumerates resource data kinds. The first ten have explicit values and a Chinese Description;
 * the long tail after them has neither, and every tail member gets its number implicitly from its
 * position.
 */
using System.ComponentModel;

namespace PelneZa
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// None is zero, so default(DataType) reads as None. The explicit values run 0–7, then skip
        /// to 20 and 21.
        /// </summary>
        [Description("无")]
        None = 0,

        /// <summary>
        /// 3D模类型
        /// </summary>
        [Description("3D模")]
        Model = 1,

        /// <summary>
        /// 材质
        /// </summary>
        [Description("材质")]
        Material = 2,

        /// <summary>
        /// 光域网
        /// </summary>
        [Description("光域网")]
        Light= 3,

        /// <summary>
        /// 脚本
        /// </summary>
        [Description("脚本")]
        Script = 4,

        /// <summary>
        /// 贴图
        /// </summary>
        [Description("贴图")]
        Texture = 5,

        /// <summary>
        /// SU模
        /// </summary>
        [Description("SU模")]
        SU = 6,


        /// <summary>
        /// 灯光模型
        /// </summary>
        [Description("灯光")]
        LightCase = 7,

        /// <summary>
        /// 灵感
        /// </summary>
        [Description("灵感")]
        Inspiration = 20,

        /// <summary>
        /// 全景
        /// </summary>
        [Description("全景")]
        Panorama = 21,

        // 以下为各模块用到的其余类型
        作品,
        /// <summary>
        /// Implicit numbering continues from Panorama's 21: the unnumbered 作品 is 22, Bangumi 23,
        /// Atlas 24, up to 雕刻 at 196. None of these collide with the explicit values, but adding or
        /// removing a member shifts every later one.
        /// </summary>
        Bangumi,
        Atlas,
        Bar,
        Course,
        Topic,
        View,
        DeskWallPaper,
        /// <summary>
        /// From Album on, names follow ordinal sort order (uppercase Latin, then lowercase Latin,
        /// then Chinese). A member inserted by that order renumbers everything after it.
        /// </summary>
        Album,
        All,
        Anime,
        App,
        Application,
        Audio,
        Author,
        Avatar,
        BL,
        Background,
        BodyTexture,
        Book,
        C,
        Cartoon,
        Case,
        Chrome,
        ClassCar,
        ClassModel,
        Classify,
        Collect,
        Comic,
        Config,
        Configer,
        Cosply,
        Cutout,
        DESKTOP_PET,
        DQ,
        Debris,
        Del,
        DesignStandard,
        Desktop,
        DouYin,
        DrawPicture,
        DuiHaoWa,
        Emoticons,
        Enterprise,
        External,
        FbxMaterialAnim,
        File,
        FineImage,
        Font,
        FullView,
        Gifs,
        HDRI,
        HdScene,
        Hdri,
        I,
        Illustration,
        Image,
        ImageInfoFlow,
        ImageNotPass,
        Images,
        Img,
        InspirationType,
        Kwai,
        LSL,
        Lighting,
        Local,
        M,
        MAX,
        MM,
        Manual,
        Map,
        MaterialLib_Ccg,
        MaterialLib_Object,
        MaterialLib_Related,
        MaterialLib_Space,
        MemePicture,
        Mesh,
        Mood,
        Music,
        My,
        MyAdd,
        NewImg,
        Note,
        NovelReading,
        OnlineScene,
        Other,
        P,
        Painter,
        Painting,
        PanoramicTour,
        Peer,
        Personal,
        Photo,
        Picture,
        Picture360,
        Plugin,
        Png,
        Preset,
        RESDirectoryRoot,
        RL,
        RecommendedDaily,
        Resource,
        Scene,
        SearchRes,
        Section,
        SequenceFrames,
        ShopProducts1688,
        ShortVideo,
        Skin,
        SoundEffect,
        Speciality,
        SpriteImage,
        Story,
        Style,
        StyleMaterial,
        Su,
        SynchronousCommunity,
        T,
        Tag,
        Template,
        Thing,
        ThingInfo,
        TranslateText,
        UfileAccept,
        User20,
        Video,
        VirtualReality,
        W,
        Wallpaper,
        Website,
        Work,
        WorkerGroup,
        YuanPicture,
        ZipMap,
        /// <summary>
        /// audio, video, picture, inspiration and Su differ from Audio, Video, Picture, Inspiration
        /// and SU only by case. They are distinct members with different values; audio is 156 while
        /// Audio is 35.
        /// </summary>
        audio,
        a游戏,
        collectfile,
        collecttag,
        inspiration,
        picture,
        res,
        video,
        三维,
        亚克力,
        他人的,
        写真,
        动画,
        单行本,
        合并,
        合集,
        商拍抠图,
        图库,
        图文资料,
        图片,
        头像,
        影視视频,
        插图,
        文章,
        本地资源,
        本子,
        杂志,
        游戏CG,
        漫画,
        /// <summary>
        /// 灵感 (185) matches the Description text of Inspiration (20) but is a separate member.
        /// </summary>
        灵感,
        电子图书,
        画绘,
        画集,
        离线资源库,
        素材,
        绅士漫画,
        网络云库,
        群图,
        证件照,
        随堂练习,
        雕刻,
    }
}
