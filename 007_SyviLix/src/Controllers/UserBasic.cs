using PelneZa;

namespace SyviLix.Controllers
{
    /// <summary>
    /// 当前登录用户的基本信息，取自登录结果 <see cref="GlobalInfo.SigninData"/>
    /// </summary>
    public class UserBasic
    {
        public static UserBasic Instance { get; } = new UserBasic();

        public int UserID => GlobalInfo.SigninData?.user_id ?? 0;

        public int PersonUid => UserID;

        public string UserNikeName => GlobalInfo.SigninData?.user_name;

        public string UserHeadImgUrl => GlobalInfo.SigninData?.user_img;

        public string UserAvatar => UserHeadImgUrl;
    }
}
