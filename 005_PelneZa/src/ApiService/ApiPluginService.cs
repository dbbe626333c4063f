namespace PelneZa.ApiService
{
    /// <summary>
    /// Stand-in: plugin requests to the worker daemon (update, report upgraded, restore) through
    /// <see cref="WafClient"/>. The daemon is outside this suite, so each request answers not done.
    /// </summary>
    public class ApiPluginService
    {
        private readonly WafClient client;

        public ApiPluginService(WafClient client)
        {
            this.client = client;
        }

        public Result UpdatePlugin(string key) => NotDone(key);

        public Result UpdateUpgradedPlugin(string key, int versionid) => NotDone(key);

        public Result RestorePlugin(string key) => NotDone(key);

        private static Result NotDone(string key) => new Result(new System.Exception("worker daemon not present"), key);
    }
}
