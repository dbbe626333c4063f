// Stand-in for the missing string-table lookup that SingleAddViewModel calls
// (InterTools.GetString(key)). It decodes nothing: GetString returns an empty string; no text is
// stored here.
namespace LocalManagement.Utils
{
    public static class InterTools
    {
        public static string GetString(string key)
        {
            return string.Empty;
        }
    }
}
