namespace SyviLix
{
    public partial class App
    {
        public static ActivityManager ActivityManager { get; } = new ActivityManager();
    }
}
