using PelneZa;

namespace FirstPage
{
    public static class CommonResInfoParam
    {
        /// <summary>
        /// The launcher's command line for a resource: operation, type, path and file name, each quoted.
        /// </summary>
        public static string GetParam(this CommonResInfo info)
        {
            return $"\"{info.OperateType}\" \"{info.TypeId}\" \"{info.ResPath}\" \"{info.NetUrl}\"";
        }
    }
}
