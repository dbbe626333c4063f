using PelneZa;
using PelneZa.Models.DataBase;
using System.Collections.Generic;

namespace FirstPage
{
    /// <summary>
    /// The signed-in user's resource records in the local database (LLReses), read once and kept.
    /// </summary>
    public static class GalnotraBase
    {
        private static List<LLRes> _records;

        public static List<LLRes> GetLLB(bool isRefresh)
        {
            if (isRefresh || _records == null)
            {
                var db = LykApi.GetSqlLiteDBApi();
                int.TryParse(GlobalInfo.UserInfo?.userId, out var userId);
                _records = (db == null ? null : NasUtil.Execute(() => db.GetRes(userId).Result)) ?? new List<LLRes>();
            }
            return _records;
        }
    }
}
