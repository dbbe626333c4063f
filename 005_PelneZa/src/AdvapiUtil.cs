/*
 * Wraps the Windows logon and impersonation calls so that the calling thread can reach a network
 * path under other credentials. A caller passes a NetworkCredential to Connection or SafeLogon.
 * That call gets a token from LogonUser, stores it in UserToken and AdminIdentity, and then
 * impersonates it. On failure it returns false, and ErrorCode holds the Win32 error. Dispose
 * undoes this: it reverts the impersonation, closes the token handle and disposes the identity.
 * Because impersonation is per thread, Dispose should run on the thread that logged on.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Net;

namespace PelneZa
{
    public class AdvapiUtil
    {

        /// <summary>
        /// Stays null until LogonUser succeeds, because it is built from that token; Dispose
        /// tolerates the null.
        /// </summary>
        WindowsIdentity _AdminIdentity;
        public IntPtr UserToken;
        int _ErrorCode;
        TipCode _TipCode;

        /// <summary>
        /// <c>Windows SecurityAPI</c> 方法, 登录虚拟账户
        /// </summary>
        [DllImport("advapi32.DLL", SetLastError = true)]
        public static extern int LogonUser(
            String lpszUsername,
            String lpszDomain,
            String lpszPassword,
            Int32 dwLogonType,
            Int32 dwLogonProvider,
            ref IntPtr phToken
            );

        /// <summary>
        /// <c>Windows SecurityAPI</c> 方法, 伪装虚拟账户
        /// </summary>
        [DllImport("advapi32.DLL")]
        public static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        /// <summary>
        /// <c>Windows SecurityAPI</c> 方法，回到初始账户
        /// </summary>
        [DllImport("advapi32.DLL")]
        public static extern bool RevertToSelf();

        /// <summary>
        /// <c>Windows SecurityAPI</c> 方法，获得异常代码
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// 关闭控制权
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// 网络文件访问控制权
        /// </summary>
        public WindowsIdentity AdminIdentity { get => _AdminIdentity; set => _AdminIdentity = value; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode { get => _ErrorCode; set => _ErrorCode = value; }

        /// <summary>
        /// 错误标记
        /// </summary>
        public TipCode TipCode { get => _TipCode; set => _TipCode = value; }

        /// <summary>
        /// 获得<c>网络文件夹的访问权限</c>
        /// 完全绕过资源管理器的<c>复制权限</c>及单文件摆脱<c>确定制权</c>支持
        /// 当你的程序获取到网络文件夹写权限后，你的程序就可以丝毫不受阻碍地转移或复制网络文件夹文件了
        /// </summary>
        /// <param name="networkPath">远程服务器网络路径, 如 \\localhost\Uploads\validPath\path</param>
        /// <param name="credentials">移动控制权NetworkCredentials</param>
        public bool Connection(string networkPath, NetworkCredential credentials)
        {
            return SafeLogon(networkPath, credentials);
        }

        public bool SafeLogon(string networkPath, NetworkCredential credentials)
        {
            // With the new-credentials logon type the token keeps the local identity and uses the
            // given credentials only for outbound network access; this type is paired with the
            // WinNT50 provider.
            const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
            const int LOGON32_PROVIDER_WINNT50 = 3;

            if (credentials == null) return false;

            //拆分目录与虚机名
            var domain = credentials.Domain;
            // When the credential has no domain, the server name of a UNC path is used instead;
            // for \\localhost\Uploads\x, Substring(2) gives "localhost\Uploads\x", whose first
            // segment is "localhost".
            if (string.IsNullOrEmpty(domain) && networkPath != null && networkPath.StartsWith(@"\\"))
            {
                domain = networkPath.Substring(2).Split('\\')[0];
            }

            //获得域控制权
            var token = IntPtr.Zero;
            if (LogonUser(credentials.UserName, domain, credentials.Password,
                    LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, ref token) == 0)
            {
                // LogonUser is declared with SetLastError, so GetLastWin32Error reliably returns
                // its error here.
                ErrorCode = Marshal.GetLastWin32Error();
                return false;
            }

            // The token is stored before impersonating so that Dispose can still close it if
            // ImpersonateLoggedOnUser fails below.
            UserToken = token;
            AdminIdentity = new WindowsIdentity(token);

            if (!ImpersonateLoggedOnUser(token))
            {
                ErrorCode = GetLastError();
                return false;
            }

            //结束
            return true;
        }

        /// <summary>
        /// Reverting comes first so that the thread stops using the token before its handle is
        /// closed.
        /// </summary>
        public void Dispose()
        {
            RevertToSelf();
            CloseHandle(UserToken);
            AdminIdentity?.Dispose();
            GC.Collect();
        }
    }
}
