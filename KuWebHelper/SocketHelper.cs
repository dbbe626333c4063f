namespace KuWebHelper
{
    /// <summary>
    /// 长连接辅助类：记录登录到连接上的用户
    /// </summary>
    public class SocketHelper
    {
        public string UserId { get; private set; }

        public string Token { get; private set; }

        public bool IsLogined => !string.IsNullOrEmpty(Token);

        public void Login(string userId, string token)
        {
            UserId = userId;
            Token = token;
        }
    }
}
