namespace SyviLix
{
    public static class Function
    {
        /// <summary>
        /// 是否只有一个显示器
        /// </summary>
        public static bool _singleScreen = System.Windows.Forms.Screen.AllScreens.Length == 1;
    }
}
