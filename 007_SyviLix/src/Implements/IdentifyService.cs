namespace SyviLix.Implements
{
    /// <summary>
    /// Stand-in: tells a plugin program (started as "RunExe Key A1") to exit with the A3 command. Those
    /// plugin programs are outside this suite, so this only logs.
    /// </summary>
    public static class IdentifyService
    {
        public static void ExitByA3(string key)
        {
            PelneZa.GlobalInfo.Log.Info("插件退出：" + key);
        }
    }
}
