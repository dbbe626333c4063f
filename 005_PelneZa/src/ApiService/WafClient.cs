namespace PelneZa.ApiService
{
    /// <summary>
    /// Stand-in: the client of the worker daemon (守护进程) that pushes framework and plugin updates and
    /// installs plugins. That daemon is a program outside this suite, so there is nothing to connect to.
    /// </summary>
    public class WafClient
    {
    }
}
