using PelneZa.Models;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 在线资源搜索接口（个人版、企业版各一个实现）
    /// </summary>
    public abstract class PageApiBase
    {
        public abstract Task<ResLstDto> GetOnlinePageForSearch(SearchResInfo search);

        public abstract Task<ResLstDto> GetDownloadSearchKey(SearchResInfo search);

        public abstract Task<ResLstDto> GetDownloadSearch(SearchResInfo search);
    }
}
