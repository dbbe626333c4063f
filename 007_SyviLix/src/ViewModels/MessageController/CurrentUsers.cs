using SyviLix.Controllers;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 当前用户
    /// </summary>
    public static class CurrentUsers
    {
        /// <summary>
        /// 当前用户的展示信息
        /// </summary>
        public static UserBasic ShowInformation => UserBasic.Instance;
    }
}
