/*
 * Declares the asynchronous calls for collected resources and their directories, each returning a
 * Task for the caller to await. Resource calls take the resource ids as one string, llIds, plus an
 * int id, and report through WebResult; GetResListAsync returns one page of ResApiInfo for a
 * ListParamInfo. Directory calls are keyed by DataType or an int id, and GetClassifyListAsync
 * returns a bare FavoritesInfo list rather than a WebResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2.Api;

namespace LocalManagement.Interfaces
{
    /// <summary>
    /// 收藏
    /// </summary>
    public interface ICollectApi
    {
        Task<WebResult<PageData<ResApiInfo>>> GetResListAsync(ListParamInfo paramInfo);

        Task<WebResult> AddResAsync(string llIds, int id);

        Task<WebResult> MoveResAsync(string llIds, int id, int toId);

        /// <summary>
        /// 收藏相关
        /// </summary>
        Task<WebResult> BatchAddResAsync(string llIds, string ids);

        Task<WebResult> DeleteResAsync(string llIds, int id);

        /// <summary>
        /// 收藏相关
        /// </summary>
        Task<WebResult> LikeMoveToCollectAsync(string llIds, int id);

        /// <summary>
        /// 目录相关 - 获取目录
        /// </summary>
        Task<List<FavoritesInfo>> GetClassifyListAsync(DataType dataType);

        Task<WebResult<FavoritesInfo>> AddClassifyAsync(DataType dataType, string name);

        Task<WebResult> DeleteClassifyAsync(int id);

        Task<WebResult> ModifyClassifyNameAsync(int id, string newName);

        Task<WebResult> MoveClassifyAsync(int id, bool isUp);
    }
}
