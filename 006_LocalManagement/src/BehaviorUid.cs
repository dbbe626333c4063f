/*
 * Lists UI actions and timed events (clicks, key presses, window openings, per the member
 * comments) as enum members, each tagged through a System.ComponentModel Description attribute
 * with a fixed identifier string that code can read back by reflection or TypeDescriptor. Members
 * are grouped by screen with #region blocks: left tabs, list page, bottom directory, filters, top
 * search, settings, ads, detail pages, move and copy dialogs, and the add, tag, style, classify
 * and batch windows, followed by the newer views. Values are implicit and follow declaration order
 * from 0, so the last member, SelectCollectFolder_MoveResConfirm, is 208. The final sixteen
 * members carry no Description attribute.
 */
using System.ComponentModel;

namespace LocalManagement
{
    /// <summary>
    /// No member has an explicit value, so each int value is its position in declaration order:
    /// LeftTab1 is 0, List1 is 8, Filter1 is 32, AddResWin1 is 106. Adding, removing or reordering
    /// a member shifts every later value, which matters wherever the int rather than the name or
    /// the Description string is stored or compared. Appending at the end keeps existing values.
    /// The Description strings stay with their members whatever the order.
    /// </summary>
    public enum BehaviorUid
    {
        #region 左侧标签

        /// <summary>
        /// Value 0, so it is also default(BehaviorUid): an unassigned field, or the out value of a
        /// failed Enum.TryParse, holds LeftTab1.
        /// </summary>
        [Description("b01c5c4f3da74d00b989c402a8bb49fa")]
        LeftTab1,
        /// <summary>
        /// Value 1; the LeftTab members run 0 to 7, one below their suffix number.
        /// </summary>
        [Description("f0fec240d3ac42c89b249d1a16afde74")]
        LeftTab2,
        /// <summary>
        /// Value 2, between LeftTab2 and LeftTab4 both in declaration order and in number.
        /// </summary>
        [Description("7427ef5b95194f999311eba71ef8c712")]
        LeftTab3,
        /// <summary>
        /// Value 3; moving this line would change its number, while its Description string would
        /// move with it.
        /// </summary>
        [Description("bdf05ee77fe6427abc415442532a316a")]
        LeftTab4,
        /// <summary>
        /// Value 4, that is the suffix 5 minus one.
        /// </summary>
        [Description("42073fec6c6c455a9cc094b6917c4460")]
        LeftTab5,
        /// <summary>
        /// Value 5; its identifier is the string in the attribute above and is not derived from the
        /// name.
        /// </summary>
        [Description("0ab553503046484ab8a34847c90018ab")]
        LeftTab6,
        /// <summary>
        /// Value 6.
        /// </summary>
        [Description("9073fa6abb5a4e3785ae276eb84496ed")]
        LeftTab7,
        /// <summary>
        /// Value 7, the last left tab; List1 follows at 8, so a tab inserted here would renumber
        /// the whole list group and everything after it.
        /// </summary>
        [Description("5e4ccbc82a474ccd8b4222513ad94eca")]
        LeftTab8,

        #endregion

        #region 列表页面

        #region 列表内容

        /// <summary>
        /// 常用的
        /// </summary>
        [Description("65483b2698b04a49a8b10e9a224be158")]
        List1,
        /// <summary>
        /// 我添加的
        /// </summary>
        [Description("c4332df2daf14b159381a42f790b275e")]
        List2,
        /// <summary>
        /// 我收藏的
        /// </summary>
        [Description("2e498ddaa3c04942b3930d71c841047a")]
        List3,
        /// <summary>
        /// 我下载的
        /// </summary>
        [Description("551aa7852d824c67a1eb21526e2c2195")]
        List4,
        /// <summary>
        /// 点击搜索框
        /// </summary>
        [Description("c13eac4d187546528dc1cdf2e2ec8a2b")]
        List5,
        /// <summary>
        /// 按下回车
        /// </summary>
        [Description("6899788c71bd47dea3f6cf095e78640e")]
        List6,
        /// <summary>
        /// 按找图搜索
        /// </summary>
        [Description("15d57cf447b84e40874d19bd2a7ec478")]
        List7,
        /// <summary>
        /// 点击目录
        /// </summary>
        [Description("8e79830397cb4189a2939184544c28a7")]
        List8,
        /// <summary>
        /// 目录右键
        /// </summary>
        [Description("3f083eff3ca44ac1b9e5e6d4977ba05d")]
        List9,
        /// <summary>
        /// ViewDidLoad
        /// </summary>
        [Description("2c41732dd3a74ef48d225b8bad60dc7e")]
        List10,
        /// <summary>
        /// 刷新按钮
        /// </summary>
        [Description("630ad17f56554cb487f8daa5077e5db4")]
        List11,
        /// <summary>
        /// 快捷键ctrl+c、V
        /// </summary>
        [Description("264dc6340e994760a61c525e3ad3b688")]
        List12,
        /// <summary>
        /// 快捷键F5
        /// </summary>
        [Description("884c1692c2c242149243357da749a2d1")]
        List13,
        /// <summary>
        /// 导入桌面壁纸
        /// </summary>
        [Description("ebac6bd23f6a418db8e3222564adc6f0")]
        List14,

        #endregion

        #region 底部目录

        /// <summary>
        /// 点击压下
        /// </summary>
        [Description("e367910190b8462b8aea6f781c086fc5")]
        Classify1,
        /// <summary>
        /// 上移目录
        /// </summary>
        [Description("e6b8d53ccec646aeaa65606541b63695")]
        Classify2,
        /// <summary>
        /// 下移目录
        /// </summary>
        [Description("358cb5d7f8de4529b057b81db5434193")]
        Classify3,
        /// <summary>
        /// 添加子目录
        /// </summary>
        [Description("9490d079d3ef4f4299c7861a1dee9efb")]
        Classify4,
        /// <summary>
        /// 删除目录
        /// </summary>
        [Description("a853b5fe7235491a8749f2d01c85d0f3")]
        Classify5,
        /// <summary>
        /// 移动收藏
        /// </summary>
        [Description("df6d5bb5bfe84effa2305de278861697")]
        Classify6,
        /// <summary>
        /// 移动收藏
        /// </summary>
        [Description("25f937db6acb403a80ae1db4db387b09")]
        Classify7,
        /// <summary>
        /// 移动收藏
        /// </summary>
        [Description("e73b39a7044d47168d5ef6027340a5de")]
        Classify8,
        /// <summary>
        /// 修改目录名
        /// </summary>
        [Description("d522c569caf649a89674b9169cace9e6")]
        Classify9,
        /// <summary>
        /// 移动收藏
        /// </summary>
        [Description("fb29066fd3c94dfab0a03f7ce2166165")]
        Classify10,

        #endregion

        #region 筛选条件

        /// <summary>
        /// 点击压下-全部状态
        /// </summary>
        [Description("5d370aea88e141ad83bc3a2851aa604b")]
        Filter1,
        /// <summary>
        /// 点击压下-待上传
        /// </summary>
        [Description("aa6d51635c5448c0971783854b547ddf")]
        Filter2,
        /// <summary>
        /// 点击压下-已上传
        /// </summary>
        [Description("e433ffb1b5e94ac5a0265785754b28a6")]
        Filter3,
        /// <summary>
        /// 点击压下-按文件夹名搜索
        /// </summary>
        [Description("8a84c8a33b294acfb35df467ac418763")]
        Filter4,
        /// <summary>
        /// 点击压下-按文件名搜索
        /// </summary>
        [Description("c69c07a2240e4eeca40b041cf5945129")]
        Filter5,
        /// <summary>
        /// 点击压下-按ID搜索
        /// </summary>
        [Description("e656636914f84d3d9ae26cd1eb0be25d")]
        Filter6,
        /// <summary>
        /// 点击压下-按备注名搜索
        /// </summary>
        [Description("fb4564dd1cca40abae14461b95aa214a")]
        Filter7,
        /// <summary>
        /// 点击压下-按标签搜索
        /// </summary>
        [Description("4de5c9aea4e84afda13c4e6c42802f72")]
        Filter8,
        /// <summary>
        /// 点击压下-按来源搜索
        /// </summary>
        [Description("63e85c1711104b13ac7562c2bce98a39")]
        Filter9,
        /// <summary>
        /// 点击压下-按文件类型搜索
        /// </summary>
        [Description("42b86e8bbd1c467988b65ac76fcd53d3")]
        Filter10,
        /// <summary>
        /// 点击压下-子类目搜索
        /// </summary>
        [Description("416462dd11f8449caceb4e0cc58a9ef1")]
        Filter11,
        /// <summary>
        /// 改变选中状态
        /// </summary>
        [Description("258c063f96a64cfbb40ab8a9e281a235")]
        Filter12,
        /// <summary>
        /// 改变选中状态-打开筛选条件窗口
        /// </summary>
        [Description("b38bd86b222e463380600d5be745f93e")]
        Filter13,
        /// <summary>
        /// 改变选中状态-关闭筛选条件窗口
        /// </summary>
        [Description("023f90b3ea1944fb8a14b3c6b97bdf97")]
        Filter14,
        /// <summary>
        /// 关闭窗口 点击x
        /// </summary>
        [Description("275106bc10d34d51b10ca2c39ebe4022")]
        Filter15,
        /// <summary>
        /// 关闭窗口 ESC
        /// </summary>
        [Description("0389938d692b40638847125627196de7")]
        Filter16,
        /// <summary>
        /// 同时搜索-按文件名搜索-点击压下
        /// </summary>
        [Description("fcfa6d67f36648f48205ca8f4f24a3a8")]
        Filter17,
        /// <summary>
        /// 同时搜索-按备注名搜索-点击压下
        /// </summary>
        [Description("dfc2278d00954ecc96ed5365d893ff8a")]
        Filter18,
        /// <summary>
        /// 同时搜索-按标签搜索-点击压下
        /// </summary>
        [Description("37739ebf713c412785a9a936fa362d4f")]
        Filter19,
        /// <summary>
        /// 同时搜索-按文件类型搜索-点击压下
        /// </summary>
        [Description("4d080d18879b495e8c945d1d09794ce9")]
        Filter20,
        /// <summary>
        /// 同时搜索-按子类目搜索-点击压下
        /// </summary>
        [Description("a8e0fe0358b7446b992e514f8e731eb2")]
        Filter21,
        /// <summary>
        /// 点击按文件名搜索
        /// </summary>
        [Description("7b6c05214dca4259930713096526537e")]
        Filter22,
        /// <summary>
        /// 点击按备注名搜索
        /// </summary>
        [Description("d87d818da6f3460890bcc4b191529f7b")]
        Filter23,
        /// <summary>
        /// 点击按标签搜索
        /// </summary>
        [Description("fa540c5c568a4ef5964da87df5f1d3a2")]
        Filter24,
        /// <summary>
        /// 点击按文件类型搜索
        /// </summary>
        [Description("3754571e648b48b897ac0a40308cce12")]
        Filter25,
        /// <summary>
        /// 点击子类目搜索
        /// </summary>
        [Description("a74121a94c9e450c9c612e5cca02a000")]
        Filter26,

        #endregion

        #endregion

        #region 添加资源窗口
        /// <summary>
        /// 素材库和灵感库共用一个文件，获取大小的时候逻辑一样
        /// </summary>
        [Description("532fab46d60e4e47a5770dc171d700a3")]
        AddRes,

        #endregion

        #region 顶部搜索

        /// <summary>
        /// 清空搜索框
        /// </summary>
        [Description("a09359a2c8974783a0387a02b33d6304")]
        SearchBox1,
        /// <summary>
        /// 点击筛选条件按钮
        /// </summary>
        [Description("70eb3f9f6b1c477080c8eabcfe5885f7")]
        SearchBox2,
        /// <summary>
        /// 点击搜索按钮
        /// </summary>
        [Description("cafde4c7a013496faba7307a1c580da0")]
        SearchBox3,
        /// <summary>
        /// 点击以图搜索
        /// </summary>
        [Description("31ea51dbe74a4c2a890067dc6391e18f")]
        SearchBox4,

        #endregion

        #region 图片列表放大
        /// <summary>
        /// Only member of its region, value 63, sitting between SearchBox4 (62) and SettingView1
        /// (64).
        /// </summary>
        [Description("175a66dab2b94acb960a822ff72f9356")]
        ImageListZoom,
        #endregion

        #region 设置窗口

        /// <summary>
        /// 退出登录
        /// </summary>
        [Description("db2dac13bc7445d69284e5cc0c94159b")]
        SettingView1,
        /// <summary>
        /// 退出软件
        /// </summary>
        [Description("4eb95ccb85ac4525b27c30601c82f125")]
        SettingView2,
        /// <summary>
        /// 查看窗口
        /// </summary>
        [Description("f3d0ec87e63648a5bc720131f56a2388")]
        SettingView3,

        #endregion

        #region 广告

        /// <summary>
        /// 每5分钟执行一次
        /// </summary>
        [Description("6edd773a50e54ae9a173828a637bf33c")]
        Advertisement1,
        /// <summary>
        /// 关闭
        /// </summary>
        [Description("c58d69dc0b274fbfb632d70fb0b1aeea")]
        Advertisement2,

        #endregion

        #region 集合相关

        /// <summary>
        /// 刷新页面
        /// </summary>
        [Description("3d70ad5681fe4ddd96c00e837123622c")]
        RefreshImageList,
        /// <summary>
        /// 去置顶
        /// </summary>
        [Description("4d494106544546a38692466b867961fe")]
        GoToImageListTop,

        #endregion

        #region 详情页面
        #region 图片详情
        /// <summary>
        /// 使用系统打看
        /// </summary>
        [Description("ab7e2cbc01b0dadb69f7b706351c6c94")]
        DetailPicture1,
        /// <summary>
        /// 复制文件
        /// </summary>
        [Description("aa006dbd7d20b716b99ea037fb030fc9")]
        DetailPicture2,
        /// <summary>
        /// Value 73; the picture-detail group runs from 71 for DetailPicture1 to 77 for
        /// DetailPicture7.
        /// </summary>
        [Description("56ccade3ec5e5fe004103925a67ede7c")]
        DetailPicture3,
        /// <summary>
        /// 删除素材
        /// </summary>
        [Description("04579a4850a7244295b54a1339a25398")]
        DetailPicture4,
        /// <summary>
        /// 定位素材
        /// </summary>
        [Description("22a999b6b181c0053c0dac13d5ad0c3e")]
        DetailPicture5,
        /// <summary>
        /// Value 76.
        /// </summary>
        [Description("5a9393c08c7a5d5c114f780b047ca332")]
        DetailPicture6,
        /// <summary>
        /// Value 77, last of the picture-detail group; BigPicture1 follows at 78.
        /// </summary>
        [Description("f21df35d9891bac2786c49167baf727a")]
        DetailPicture7,
        #endregion
        #region 大图页面
        /// <summary>
        /// 图片检查页面 导出图片
        /// </summary>
        [Description("d3df64a948e9d707df6a0332c0996a22")]
        BigPicture1,
        /// <summary>
        /// 大图中心 导出图片
        /// </summary>
        [Description("85de62f2641de5a1eadd5df3e87a6ca8")]
        BigPicture2,
        /// <summary>
        /// 导出图片
        /// </summary>
        [Description("d7908c5f5cc84f7f721639602df1de2e")]
        BigPicture3,
        /// <summary>
        /// 导出图片
        /// </summary>
        [Description("9a2eb2b9f40ce76170213303937bcba9")]
        BigPicture4,
        #endregion
        #region 设计详情
        /// <summary>
        /// Opens the design-detail group at value 82; DetailInfo14 ends it at 95.
        /// </summary>
        [Description("e5b2a1cc923880fcc68c038a16261a57")]
        DetailInfo1,
        /// <summary>
        /// Value 83.
        /// </summary>
        [Description("e2095cfd863cc32446a5b8a32ab54ba2")]
        DetailInfo2,
        /// <summary>
        /// Value 84.
        /// </summary>
        [Description("8e197fca3ab25558663739728517ecd3")]
        DetailInfo3,
        /// <summary>
        /// Value 85; DetailInfo5 follows at 86.
        /// </summary>
        [Description("1400b54b67eabbdfd2d31aa8c54392d1")]
        DetailInfo4,
        /// <summary>
        /// 删除设计
        /// </summary>
        [Description("c4409c732832eb8b07a12b135671a943")]
        DetailInfo5,
        /// <summary>
        /// Value 87.
        /// </summary>
        [Description("b8109a1b7000beb01396ac9c2b95d7b4")]
        DetailInfo6,
        /// <summary>
        /// Value 88.
        /// </summary>
        [Description("faccd4dbc68e4fbfa23fded0715d0a3e")]
        DetailInfo7,
        /// <summary>
        /// Value 89.
        /// </summary>
        [Description("357ccb9ac65b5196ce31b6bc71dbc6b0")]
        DetailInfo8,
        /// <summary>
        /// Value 90.
        /// </summary>
        [Description("67615a7212ab5152c558eec7be5d5f65")]
        DetailInfo9,
        /// <summary>
        /// Value 91.
        /// </summary>
        [Description("f1ff52716daf429f5ad2a0f99277b442")]
        DetailInfo10,
        /// <summary>
        /// Value 92.
        /// </summary>
        [Description("2d7a7e3af829cf0c848a79fae8da37b4")]
        DetailInfo11,
        /// <summary>
        /// Value 93.
        /// </summary>
        [Description("d88f672d394d0eb2e8afd2958ad358f6")]
        DetailInfo12,
        /// <summary>
        /// Value 94.
        /// </summary>
        [Description("ed670609fe13b6d13536d406d1dab073")]
        DetailInfo13,
        /// <summary>
        /// Value 95; there is no DetailInfo15, and DetailInfo16 is declared near the end at 198, so
        /// the DetailInfo values are not contiguous.
        /// </summary>
        [Description("48fadfdd7735f1afc51fd00b871771c5")]
        DetailInfo14,
        #endregion
        #endregion

        #region 移动到收藏
        /// <summary>
        /// MoveCollect1 to MoveCollect5 take values 96 to 100.
        /// </summary>
        [Description("d5cdff4bd0df4fbcb4fdf95d635440cd")]
        MoveCollect1,
        /// <summary>
        /// Value 97.
        /// </summary>
        [Description("595043db7fca4086bbd206dafc3b5218")]
        MoveCollect2,
        /// <summary>
        /// Value 98.
        /// </summary>
        [Description("ef149660a3ce4cedbc2486f0463fb92a")]
        MoveCollect3,
        /// <summary>
        /// Value 99.
        /// </summary>
        [Description("b43aa90e4edd48a0b030a5e8b0dd3127")]
        MoveCollect4,
        /// <summary>
        /// Value 100; CopyCollect1 follows at 101.
        /// </summary>
        [Description("74f511d5ce9c4cadbbde6e01ffbb3a61")]
        MoveCollect5,
        #endregion

        #region 复制到收藏
        /// <summary>
        /// CopyCollect1 to CopyCollect5 take values 101 to 105; they are separate members from the
        /// Copy_SelectCollectFolder ones near the end, which start at 199.
        /// </summary>
        [Description("bb3cc2a911c54a61a0eb20684a64676c")]
        CopyCollect1,
        /// <summary>
        /// Value 102.
        /// </summary>
        [Description("9f7cfdbfeed5484292259e74a2fb0482")]
        CopyCollect2,
        /// <summary>
        /// Value 103.
        /// </summary>
        [Description("ecde182ca8e34d2dbfeb14782c7309be")]
        CopyCollect3,
        /// <summary>
        /// Value 104.
        /// </summary>
        [Description("e3f49f364a894d1faf37db5bc53682c7")]
        CopyCollect4,
        /// <summary>
        /// Value 105.
        /// </summary>
        [Description("c8933dfc1cb54d40b89768bfddc2605b")]
        CopyCollect5,
        #endregion
        #region 添加素材窗口

        /// <summary>
        /// Starts the add-material window group at value 106; its 33 members run to 138, so
        /// AddResWin n equals 105 + n. It is distinct from AddRes (58) and AddResBtn (179).
        /// </summary>
        [Description("c7fe1da223d645528dedf2d3b7888d85")]
        AddResWin1,
        /// <summary>
        /// Value 107.
        /// </summary>
        [Description("2d4ca35eac4d4911a995ae46b108f759")]
        AddResWin2,
        /// <summary>
        /// Value 108.
        /// </summary>
        [Description("14cffd7223f24d4da7f31c7352de584a")]
        AddResWin3,
        /// <summary>
        /// Value 109.
        /// </summary>
        [Description("5444bd48e4a9475181870af9436f2e3a")]
        AddResWin4,
        /// <summary>
        /// Value 110.
        /// </summary>
        [Description("98ae519577f049d1ad2e6cb4a3cfb259")]
        AddResWin5,
        /// <summary>
        /// Value 111.
        /// </summary>
        [Description("0b5a184df60949448c1d4ccbca38c4aa")]
        AddResWin6,
        /// <summary>
        /// Value 112.
        /// </summary>
        [Description("0109cac6b87a45919b5a4ad04583d7d9")]
        AddResWin7,
        /// <summary>
        /// Value 113.
        /// </summary>
        [Description("eb79b6dbaf8e4803aab6ab13d48a5d1e")]
        AddResWin8,
        /// <summary>
        /// Value 114.
        /// </summary>
        [Description("5fa2967807f64542a1bbc309b3efba4d")]
        AddResWin9,
        /// <summary>
        /// Value 115.
        /// </summary>
        [Description("5cf66c09ebc241f295317b0d393b0bed")]
        AddResWin10,
        /// <summary>
        /// Value 116.
        /// </summary>
        [Description("ac6e84d1bbaf441195d1e9740dce2449")]
        AddResWin11,
        /// <summary>
        /// Value 117.
        /// </summary>
        [Description("18e665eaf7294af6989486f27a3dac0c")]
        AddResWin12,
        /// <summary>
        /// Value 118.
        /// </summary>
        [Description("05c0e024432c431a8e47a117a8db31c5")]
        AddResWin13,
        /// <summary>
        /// Value 119.
        /// </summary>
        [Description("aa995ae69f3b42929c2871720085c88c")]
        AddResWin14,
        /// <summary>
        /// Value 120.
        /// </summary>
        [Description("468bdf3cedf44ce183fa3a672350f7a4")]
        AddResWin15,
        /// <summary>
        /// Value 121.
        /// </summary>
        [Description("51f1509d47b0493dadc474f8283d44d7")]
        AddResWin16,
        /// <summary>
        /// Value 122.
        /// </summary>
        [Description("75381f8f484c4742a2cf0e7eaab5ded0")]
        AddResWin17,
        /// <summary>
        /// Value 123.
        /// </summary>
        [Description("5232059ce01e49e2a2e18ebdd8b10760")]
        AddResWin18,
        /// <summary>
        /// Value 124.
        /// </summary>
        [Description("f28e7668ffcc4aa3918855db7f76673b")]
        AddResWin19,
        /// <summary>
        /// Value 125.
        /// </summary>
        [Description("9d40f64ef0c6411a87ef90ab066a1869")]
        AddResWin20,
        /// <summary>
        /// Value 126.
        /// </summary>
        [Description("89d61cb029244e69a20d51ae6cc70bef")]
        AddResWin21,
        /// <summary>
        /// Value 127.
        /// </summary>
        [Description("da631ff32b4e4feca2ae4960e8411f9c")]
        AddResWin22,
        /// <summary>
        /// Value 128.
        /// </summary>
        [Description("9fed8f18a83647f99b3c57b310c272db")]
        AddResWin23,
        /// <summary>
        /// Value 129.
        /// </summary>
        [Description("0995a887d08b4588936d4472d88b47e4")]
        AddResWin24,
        /// <summary>
        /// Value 130.
        /// </summary>
        [Description("841e6f9bbeb64729b8ef712dba8009ba")]
        AddResWin25,
        /// <summary>
        /// Value 131.
        /// </summary>
        [Description("378e97d42e734b11b54de5f7d75bd95b")]
        AddResWin26,
        /// <summary>
        /// Value 132.
        /// </summary>
        [Description("d7cd640a0b234e5db3ec98a07c5abeff")]
        AddResWin27,
        /// <summary>
        /// Value 133.
        /// </summary>
        [Description("5a1df81b3bab44309796da12164569a5")]
        AddResWin28,
        /// <summary>
        /// Value 134.
        /// </summary>
        [Description("4568823c3fb24c169b9559ab0314578e")]
        AddResWin29,
        /// <summary>
        /// Value 135.
        /// </summary>
        [Description("3f4363efccab4ba4979d61254aee38a2")]
        AddResWin30,
        /// <summary>
        /// Value 136.
        /// </summary>
        [Description("46b7c60120f745fa83fe6e2267d66025")]
        AddResWin31,
        /// <summary>
        /// Value 137.
        /// </summary>
        [Description("d9d55ccfd07d4f5685e48ce8aeda95a5")]
        AddResWin32,
        /// <summary>
        /// Value 138, last of the AddResWin group; TagWin1 follows at 139.
        /// </summary>
        [Description("385faf5c23264a8d9188e33225444b9d")]
        AddResWin33,
        #endregion
        #region 标签/备注名窗口

        /// <summary>
        /// TagWin1 to TagWin7 take values 139 to 145, so TagWin n is 138 + n.
        /// </summary>
        [Description("a7b803a5ad6f4c95ab922725f632f85f")]
        TagWin1,
        /// <summary>
        /// Value 140.
        /// </summary>
        [Description("bf23baefa5d74e9f8b63450fca535d5c")]
        TagWin2,
        /// <summary>
        /// Value 141.
        /// </summary>
        [Description("f728788743234e11b9e47e73a69817a6")]
        TagWin3,
        /// <summary>
        /// Value 142.
        /// </summary>
        [Description("82bcca87bf3e4cc1a9b16f58fc113fa0")]
        TagWin4,
        /// <summary>
        /// Value 143.
        /// </summary>
        [Description("312d50ec2cf24f0ebde871de12dc3078")]
        TagWin5,
        /// <summary>
        /// Value 144.
        /// </summary>
        [Description("fa13caec757148ffb4621812a9f01a4f")]
        TagWin6,
        /// <summary>
        /// Value 145.
        /// </summary>
        [Description("ac4c95a17eb2456f981413e85e4cd33b")]
        TagWin7,
        #endregion

        #region 灵感文件类型窗口
        /// <summary>
        /// StyleWin1 to StyleWin4 take values 146 to 149.
        /// </summary>
        [Description("27839037662543b0947ccd8dc1be6847")]
        StyleWin1,
        /// <summary>
        /// Value 147.
        /// </summary>
        [Description("c0945a415e724b3eb632a616832b26a5")]
        StyleWin2,
        /// <summary>
        /// Value 148.
        /// </summary>
        [Description("36cc83656cfd42c396669d4fe70887d8")]
        StyleWin3,
        /// <summary>
        /// Value 149; ClassifyWin1 follows at 150.
        /// </summary>
        [Description("15333a1a8b9249c7a600db1a7c0436db")]
        StyleWin4,
        #endregion

        #region 分类窗口
        /// <summary>
        /// ClassifyWin1 to ClassifyWin6 take values 150 to 155; they are different members from
        /// Classify1 to Classify10 of the bottom directory (22 to 31).
        /// </summary>
        [Description("5641350b47994df3aab3eba6ce2a9de2")]
        ClassifyWin1,
        /// <summary>
        /// Value 151.
        /// </summary>
        [Description("cc08b16452ba49c1b3c59dce7a7b3f8c")]
        ClassifyWin2,
        /// <summary>
        /// Value 152.
        /// </summary>
        [Description("a509e83c73f04f6fbd60e3ebe071e0e3")]
        ClassifyWin3,
        /// <summary>
        /// Value 153.
        /// </summary>
        [Description("a1ff8c53a69f44a282eaf068191bbcda")]
        ClassifyWin4,
        /// <summary>
        /// Value 154.
        /// </summary>
        [Description("9d982e44d1b749ebb0b875b7e502f282")]
        ClassifyWin5,
        /// <summary>
        /// Value 155; BatchSelectWin1 follows at 156.
        /// </summary>
        [Description("7c7e5dd6216144dcaffefcddaa711374")]
        ClassifyWin6,

        #endregion

        #region 批量选择窗口
        /// <summary>
        /// 灵感右键菜单-设置文件名-弹出窗口
        /// </summary>
        [Description("56e989abd19341ccbfc56c8112ffb82c")]
        BatchSelectWin1,
        /// <summary>
        /// 灵感右键菜单-追加文件名-弹出窗口
        /// </summary>
        [Description("3d7a811339c34937b27ea657b5de1094")]
        BatchSelectWin2,
        /// <summary>
        /// 灵感右键菜单-移除标签-弹出窗口
        /// </summary>
        [Description("ae961f1cd42c4d8fb08c5080f075a908")]
        BatchSelectWin3,
        /// <summary>
        /// 灵感右键菜单-添加标签-弹出窗口
        /// </summary>
        [Description("50206f5caca74bdba091eda068e0a278")]
        BatchSelectWin4,
        /// <summary>
        /// 灵感右键菜单-所属目录-弹出窗口
        /// </summary>
        [Description("e2223e7de38645b79e13b3d554309477")]
        BatchSelectWin5,
        /// <summary>
        /// 灵感右键菜单-所属组-弹出窗口
        /// </summary>
        [Description("2a00c605f6984d7aa90b1f4d680a2aae")]
        BatchSelectWin6,
        /// <summary>
        /// 灵感右键菜单-设置文件名-弹窗-取消按钮
        /// </summary>
        [Description("cc9317bcf5284801b6102d4714bb55c9")]
        BatchSelectWin7,
        /// <summary>
        /// 灵感右键菜单-设置文件名-弹窗-设置按钮
        /// </summary>
        [Description("d5575f4b30734f839d168e8ebd796ad3")]
        BatchSelectWin8,
        /// <summary>
        /// 灵感右键菜单-追加文件名-弹窗-取消按钮
        /// </summary>
        [Description("a6c9e9290cfa401d8728f7a36b56ca7e")]
        BatchSelectWin9,
        /// <summary>
        /// 灵感右键菜单-追加文件名-弹窗-确定按钮
        /// </summary>
        [Description("a9e050814c5f40b5b7c3b774266f42ad")]
        BatchSelectWin10,
        /// <summary>
        /// 灵感右键菜单-设置文件名-弹窗-新增按钮
        /// </summary>
        [Description("c9b0e8516f334840b44801954fbe6eff")]
        BatchSelectWin11,
        #endregion

        #region 新版界面（原 LocalManagement.Enums.BehaviorUid）
        /// <summary>
        /// 选择资源类型按钮
        /// </summary>
        [Description("69efa0158d9b4646ac668de47ae54f7e")]
        ResDataType,
        /// <summary>
        /// 打开筛选界面
        /// </summary>
        [Description("55c82394bacb438da5a4526ff9dd6eb5")]
        OpenFilterView,
        /// <summary>
        /// 文件筛选
        /// </summary>
        [Description("f5b7f5fa0845467eb6de6a889d1e463c")]
        FileFilterView,
        /// <summary>
        /// 渲染器筛选
        /// </summary>
        [Description("12da3d18aa194564bdb5b4d61f82c9a1")]
        RendererFilterView,
        /// <summary>
        /// 风格筛选
        /// </summary>
        [Description("c9a380464de24eb8b90a61a48d900d93")]
        StyleFilterView,
        /// <summary>
        /// 标签筛选
        /// </summary>
        [Description("2434fc93d54a4319b8b8e61de38e3b6f")]
        TagFilterView,
        /// <summary>
        /// 星级筛选
        /// </summary>
        [Description("b0b15b161bfa4341a1601a74b2ae675e")]
        StarFilterView,
        /// <summary>
        /// 排序方法页调用
        /// 比如新增/修改风格排序
        /// </summary>
        [Description("a5ec02a5bcc540d695a0cc55e1167d1a")]
        SortFilterView,
        /// <summary>
        /// 习惯筛选
        /// </summary>
        [Description("e860d323c009412f9f9c84ed285f4aa2")]
        HabitFilterView,
        /// <summary>
        /// 以图搜图按键
        /// </summary>
        [Description("abfa8278fdf24843b64f9bc6ba6046a0")]
        SearchPicBtn,
        /// <summary>
        /// 搜索关键字按钮
        /// </summary>
        [Description("1f2e6bb58c104bab83a4b5234526ada5")]
        SearchKeywordBtn,
        /// <summary>
        /// 改变缩略图高度
        /// </summary>
        [Description("ab64772e67624972a688e035187dfde4")]
        ChangeImageItemHeight,
        /// <summary>
        /// 新增资源按钮
        /// </summary>
        [Description("014f9dfbcbba4fb581531034a5073d36")]
        AddResBtn,
        /// <summary>
        /// 刷新按钮
        /// </summary>
        [Description("56323914162342e385626f16357c4233")]
        RefreshResListBtn,
        /// <summary>
        /// 设置常用资源类型按钮
        /// </summary>
        [Description("625ac70b212a4ed295bb8d7ac4b5b8e9")]
        SetFrequentlyUsedDataTypeBtn,
        /// <summary>
        /// 列表视图双击将打开资源文件夹
        /// </summary>
        [Description("b389e68dcb994c1d8be3c5a6bc26058a")]
        DoubleClickImage,
        /// <summary>
        /// 在线资源讨论按钮
        /// </summary>
        [Description("0b9ab218edbc4eb0985c19c14e00730f")]
        ResListViewLike,
        /// <summary>
        /// ui列表视图的弹出菜单比对按钮调用
        /// </summary>
        [Description("f69b1a00237b40ed86c0d7a51ea6d325")]
        ResListViewCompare,
        /// <summary>
        /// ui列表视图的弹出菜单收藏按钮调用
        /// </summary>
        [Description("10faeff334564f11929ba921ca9fbd60")]
        ResListViewCollect,
        /// <summary>
        /// 在线资源镜像下载按钮
        /// </summary>
        [Description("84139fbb54664ed8819580779b487600")]
        ResListViewDownload,
        /// <summary> SaveResRightItemInfo_OpenRightMenu
        /// 鼠标右键检索到数据后弹出右键菜单
        /// </summary>
        [Description("7af67ef38ead44cbb52c8f97b0656526")]
        OpenRightMenu,
        /// <summary> SaveResLeftItemView_UIElementMouseLeftButtonUp
        /// 点击分类
        /// </summary>
        [Description("ef2c14724d3248b794da4aff753bfdc5")]
        ClickClassify,
        /// <summary> DetailViewModel_DetailViewDoubleClick
        /// 双击打开详情界面的文件夹
        /// </summary>
        [Description("7cd8d79c02374667ae793d5a45d27c27")]
        DetailViewDoubleClick,
        /// <summary> DetailViewModel_DetailViewSearchPicBtn
        /// 搜图按钮
        /// </summary>
        [Description("6243906efbbd486c9fdc6cd094490b77")]
        DetailViewSearchPicBtn,
        /// <summary> DetailViewModel_DetailViewDownResFromCloudBtn
        /// 从云端下载资源
        /// </summary>
        [Description("72c27f5e20f844df9e228f26863f6580")]
        DetailViewDownResFromCloudBtn,
        /// <summary> DetailViewModel_DetailViewUploadToCloudBtn
        /// 将资源上传到云端
        /// </summary>
        [Description("baa7e318a1a8404784bfea17de88f688")]
        DetailViewUploadToCloudBtn,

        #endregion

        #region 新版界面（无已知标识，按名称记录）

        /// <summary>
        /// From here to the end no member has a Description attribute, so a lookup of
        /// DescriptionAttribute finds none and only the name or the value identifies these members;
        /// this one is 193.
        /// </summary>
        DropInFileFastAdd,
        /// <summary>
        /// Value 194.
        /// </summary>
        DropInFileNormalAdd,
        /// <summary>
        /// Value 195.
        /// </summary>
        DropInFileType,
        /// <summary>
        /// Value 196; CancelOftenUse follows at 197.
        /// </summary>
        AddOftenUse,
        /// <summary>
        /// Value 197.
        /// </summary>
        CancelOftenUse,
        /// <summary>
        /// Value 198, far from DetailInfo1 to DetailInfo14 (82 to 95), and unlike them it has no
        /// Description attribute.
        /// </summary>
        DetailInfo16,
        /// <summary>
        /// Value 199; the four Copy_ members run from 199 to 202 and the four Move_ members from
        /// 203 to 206.
        /// </summary>
        Copy_SelectCollectFolder,
        /// <summary>
        /// Value 200.
        /// </summary>
        Copy_SelectCollectFolder_SearchCollectFolder,
        /// <summary>
        /// Value 201.
        /// </summary>
        Copy_SelectCollectFolder_AddCollectFolder,
        /// <summary>
        /// Value 202.
        /// </summary>
        Copy_SelectCollectFolder_AddCollectFolderConfirm,
        /// <summary>
        /// Value 203.
        /// </summary>
        Move_SelectCollectFolder,
        /// <summary>
        /// Value 204.
        /// </summary>
        Move_SelectCollectFolder_SearchCollectFolder,
        /// <summary>
        /// Value 205.
        /// </summary>
        Move_SelectCollectFolder_AddCollectFolder,
        /// <summary>
        /// Value 206.
        /// </summary>
        Move_SelectCollectFolder_AddCollectFolderConfirm,
        /// <summary>
        /// Value 207.
        /// </summary>
        SelectCollectFolder_CopyResConfirm,
        /// <summary>
        /// Last member, value 208; appending after it leaves all earlier values unchanged. A cast
        /// such as (BehaviorUid)209 still compiles and runs but names no member, and Enum.IsDefined
        /// tells such values apart.
        /// </summary>
        SelectCollectFolder_MoveResConfirm,

        #endregion
    }
}
