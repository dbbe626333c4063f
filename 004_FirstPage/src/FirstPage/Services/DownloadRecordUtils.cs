using PelneZa;
using PelneZa.Models;
using PelneZa.Models.DataBase;
using System.Collections.Generic;

namespace FirstPage
{
    /// <summary>
    /// Writes a resource's download record into the local database (LLReses).
    /// </summary>
    public static class DownloadRecordUtils
    {
        public static void Save(ResDto res)
        {
            var db = LykApi.GetSqlLiteDBApi();
            if (db == null || res == null)
                return;
            NasUtil.Execute(() => db.AddRess(new List<LLRes> { res }).Result);
        }
    }
}
