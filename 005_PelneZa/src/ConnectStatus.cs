namespace PelneZa
{
    /// <summary>
    /// 连接状态
    /// </summary>
    public enum ConnectStatus
    {
        /// <summary>
        /// 可以连接
        /// </summary>
        CanConnect=0,

        /// <summary>
        /// 拒绝访问
        /// </summary>
        AccessDenied=5,

        /// <summary>
        /// 找不到网络名
        /// </summary>
        NotFoundHost=53,

        /// <summary>
        /// 密码有误
        /// </summary>
        WrongPassword=86,

        /// <summary>
        /// 网路路径不可用
        /// </summary>
        NetPathNotAvailable=64,

        /// <summary>
        /// 有关指定的用户名或口令的不正确的登录信息
        /// </summary>
        WrongAccountOrPassword=1326,

        /// <summary>
        /// 凭据问题
        /// </summary>
        CredentialsIssues=1219,
    }
}
