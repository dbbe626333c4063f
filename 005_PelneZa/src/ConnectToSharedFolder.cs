/*
 * Wraps access to a shared folder in a disposable object that holds a WNetUtil and an AdvapiUtil,
 * both created in the constructor. The static write check, the tip-code lookups and the error-code
 * query return fixed values (success, default TipCode or 0), whatever their inputs.
 */
using System;

namespace PelneZa
{
    /// <summary>
    /// 连接到共享文件夹
    /// </summary>
    public class ConnectToSharedFolder : IDisposable
    {
        //Win32 API函数调用类
        private readonly WNetUtil _netConnection;
        //Windows安全句柄
        private readonly AdvapiUtil _advapiConnection;

        private WNetUtil NetConnection => _netConnection;

        private AdvapiUtil AdvapiConnection => _advapiConnection;

        /// <summary>
        /// 连接共享文件夹
        /// </summary>
        /// <param name="networkPath">不带\的共享文件夹路径</param>
        /// <param name="account"></param>
        /// <param name="password"></param>
        public ConnectToSharedFolder(string networkPath, string account, string password,bool isRefresh=false)
        {
            // The path, account, password and isRefresh arguments are not read; only the two
            // helper objects are created, so each readonly field is set once per instance.
            _netConnection = new WNetUtil();
            _advapiConnection = new AdvapiUtil();
        }

        /// <summary>
        /// 尝试创建,删除文件
        /// </summary>
        /// <param name="networkPath"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool TryWriteFile(string networkPath, out Exception exception)
        {
            // Reports success for any path, including null: exception is null and the result is
            // true.
            exception = null;
            return true;
        }

        private static bool TryWriteFileCore(object networkPath, out Exception exception)
        {
            exception = null;
            return true;
        }

        public static void ClearTestFile()
        {
        }

        /// <summary>
        /// 获取相关提示码
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static TipCode GetTipCode(Exception e)
        {
            // Yields default(TipCode) for every exception passed, including null.
            return default(TipCode);
        }

        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// 获取错误码
        /// </summary>
        /// <returns></returns>
        public int GetErrorCode()
        {
            // Returns 0 regardless of instance state.
            return 0;
        }

        /// <summary>
        /// 获取错误提示码
        /// </summary>
        /// <returns></returns>
        public TipCode GetTipCode()
        {
            return default(TipCode);
        }
    }
}
