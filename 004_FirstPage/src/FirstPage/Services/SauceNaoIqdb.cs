using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// Stand-in for the outside reverse image search (SauceNAO/IQDB) the picture search hands
    /// its result ids to: it only logs them.
    /// </summary>
    public static class SauceNaoIqdb
    {
        public static void SearchRes(string ids, DataType type, int source)
        {
            GlobalInfo.Log.Info($"[picture search] {type} {source}: {ids}");
        }
    }
}
