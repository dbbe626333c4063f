using DotNetBrowser.Engine;
using System;

namespace PelneZa.Browser.Chromium
{
    public class Engine
    {
        #region 私有静态变量
        /// <summary>
        /// Resolves to the roaming application data folder of the current user, for example ending
        /// in RalriLia\Chromium.
        /// </summary>
        private static string engineDir = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalriLia", "Chromium");
        #endregion
        #region 私有静态属性
        /// <summary>
        /// Both engine fields stay null here, since neither create method assigns them.
        /// </summary>
        private static IEngine engine = null;
        private static IEngine hardware_accelerated_engine = null;
        #endregion
        #region 公开静态函数
        /// <summary>
        /// 创建常规引擎
        /// </summary>
        /// <returns></returns>
        public static IEngine CreateEngine()
        {
            // Always returns null, so callers must handle a missing engine.
            return null;
        }

        /// <summary>
        /// 创建启用硬件加速模式引擎
        /// </summary>
        /// <returns></returns>
        public static IEngine CreateEngineWithHardwareAcceleratedMode()
        {
            // Always returns null, like CreateEngine.
            return null;
        }

        /// <summary>
        /// 销毁全部引擎
        /// </summary>
        public static void Destroy()
        {
        }

        public static void DeleteCacheData()
        {
        }

        public static void DeleteCacheDataByCMD()
        {
        }
        #endregion
        #region 事件
        private static void Engine_Disposed(object sender)
        {
        }
        #endregion
    }
}
