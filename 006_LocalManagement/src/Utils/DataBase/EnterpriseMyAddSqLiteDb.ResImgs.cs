/*
 * Reads image rows for a resource from the SQLite file returned by GetDbFilePathInternal(false),
 * either counting them or listing them, and each call opens and disposes its own SQLiteHelper.
 */
using PelneZa;
using LocalManagement.Config;
using LocalManagement.Configurations;
using LocalManagement.Configurations.Data;
using LocalManagement.Entities.Requset;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 企业版我的新增数据库
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        public async Task<int> GetResImgCount(string resId)
        {
            string sqLiteConfigPath = (await GetDbFilePathInternal(false));

            using SQLiteHelper sqLiteHelper = new SQLiteHelper(sqLiteConfigPath);

            // Count(Id) gives 0 when no row matches, and resId goes in as a bound parameter rather
            // than being spliced into the SQL text.
            return await sqLiteHelper.ExecuteScalarAsync<int>($"select Count(Id) from {CV.用户文件类型_LST_图集} where ResId=@resId", new
            {
                resId
            });
        }

        public async Task<List<LocalResImg>> GetResImgsAll(LocalRes resInfo)
        {
            string sqLiteConfigPath = (await GetDbFilePathInternal(false));

            using SQLiteHelper sqLiteHelper = new SQLiteHelper(sqLiteConfigPath);
            // Only rows whose ImageType equals LocalResImg.ImageTypeOriginal come back, in
            // ascending Sort order; resInfo is dereferenced for its Id.
            return await sqLiteHelper.GetListAsync<LocalResImg>($"select * from {CV.用户文件类型_LST_图集} where resId=@resId and ImageType=@imageType order by Sort asc", new
            {
                resId = resInfo.Id,
                imageType = LocalResImg.ImageTypeOriginal
            });
        }
    }
}
