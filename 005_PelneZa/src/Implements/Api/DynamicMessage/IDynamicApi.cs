using PelneZa.Models.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelneZa.Implements.Api.DynamicMessage
{
    /// <summary>
    /// 动态消息
    /// </summary>
    public interface IDynamicApi
    {
        /// <summary>
        /// 历史动态消息
        /// </summary>
        /// <param name="index">页数</param>
        /// <returns></returns>
        Task<List<DynamicData>> History(int index);
    }
}
