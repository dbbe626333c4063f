/*
 * Updates resource and image rows in a SQLite file picked by the first character of their relative
 * path, with one SQLiteHelper opened per call and closed in finally.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 个人视频资源管理
    /// </summary>
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        public async Task<string> UpdateResTime(LocalRes resInfo)
        {
            // A null relative path passes null to GetDbFilePath as the selector.
            var dbFile = await GetDbFilePath(resInfo.ResRelativePath?.Substring(0, 1), false);
            Touwel.View.Info(Utils.SR.GetString("ErrorDb_MyAdd_FiledUpdata", dbFile));
            SQLiteHelper sqlite = null;
            int affectedRows = 0;
            try
            {
                sqlite = new SQLiteHelper(dbFile);
                affectedRows = await sqlite.UpdateAsync<LocalResBase>(resInfo);
                // Zero affected rows triggers AddNewFields on the same file and exactly one retry
                // through the still-open helper.
                if (affectedRows == 0)
                {
                    await AddNewFields(dbFile);
                    affectedRows = await sqlite.UpdateAsync<LocalResBase>(resInfo);
                }
            }
            finally
            {
                if (sqlite != null)
                    sqlite.Close();
            }
            // Only a successful update yields TimeDbOperation's string; otherwise the caller gets
            // an empty string.
            if (affectedRows > 0)
            {
                return TimeDbOperation(dbFile);
            }
            return "";
        }
        public async Task<bool> UpdateResImgUpdateTime(LocalResImg imageInfo)
        {
            string dbFile = await GetDbFilePath(imageInfo?.ImageRelativePath?.Substring(0, 1), false);
            SQLiteHelper sqlite = null;
            try
            {
                sqlite = new SQLiteHelper(dbFile);
                // Unlike UpdateResTime there is no retry; true means at least one row changed.
                int affectedRows = await sqlite.UpdateAsync<LocalResImg>(imageInfo);
                return affectedRows > 0;
            }
            finally
            {
                if (sqlite != null)
                    sqlite.Close();
            }
        }
    }

}
