using System.Runtime.CompilerServices;

namespace PelneZa
{
    /// <summary>
    /// 本地当前连接的局域网数据库信息结构体
    /// </summary>

    public class AccountInfo
    {
        /// <summary>
        /// Keeps this constructor as a separate call instead of being inlined into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public AccountInfo(string address, string account, string password, int port)
        {
            // DataBaseName is not set here and stays null until assigned separately.
            Address = address;
            Account = account;
            Password = password;
            Port = port;
        }

        /// <summary>
        /// MySQL 地址
        /// </summary>

        public string Address { get; set; }

        /// <summary>
        /// 账号
        /// </summary>

        public string Account { get; set; }

        /// <summary>
        /// 密码
        /// </summary>

        public string Password { get; set; }

        /// <summary>
        /// 数据库名
        /// </summary>

        public string DataBaseName { get; set; }

        /// <summary>
        /// 端口
        /// </summary>

        public int Port { get; set; }

    }
}
