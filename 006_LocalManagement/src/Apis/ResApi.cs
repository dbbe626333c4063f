using System.Linq;
using PelneZa;

namespace LocalManagement.Apis
{
    /// <summary>
    /// 资源接口
    /// </summary>
    public static class ResApi
    {
        /// <summary>
        /// 在线资源的类别名：下载目录下存放该资源文件的名称。
        /// The category is looked up in the program's local resource database (the online
        /// resources it keeps, by ll_id): the resource type's name. A resource the database does
        /// not hold keeps its own id as the name. The query is waited for off the calling (UI)
        /// thread, whose context the query's own continuation would otherwise wait for.
        /// </summary>
        public static string GetResCategoryStr(int ll_id)
        {
            var res = System.Threading.Tasks.Task.Run(() => LykApi.GetSqlLiteDBApi().GetRes(GlobalCache.Username)).Result
                .FirstOrDefault(t => t.LLID == ll_id);
            return res == null ? ll_id.ToString() : res.ResType.GetDescription();
        }
    }
}
