/*
 * Deletes a resource's image rows, or the resource with its images, from the SQLite file chosen by
 * the path's first character.
 */
using PelneZa;
using LocalManagement.Config;
using System;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
	public partial class PersonalMyAddDbUtil : IMyAddDb
	{
		public async Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = "")
		{
			var dbPath = await GetDbFilePath(resInfo.ResRelativePath?[..1], false);
			using (var helper = new SQLiteHelper(dbPath))
			{
				// Single quotes are doubled so the ids stay inside SQL string literals.
				var sql = "DELETE FROM img_info WHERE res_id='" + resInfo.Id?.Replace("'", "''") + "'";
				// With no image id given, every image of the resource is deleted.
				if (!imageId.EmptyHandle())
				{
					sql += " AND img_id='" + imageId?.Replace("'", "''") + "'";
				}
				var updateLines = await helper.ExecuteNonQueryAsync(sql);
				return updateLines > 0;
			}
		}
		public async Task<bool> DeleteLocalRes(LocalRes resInfo)
		{
			var dbPath = await GetDbFilePath(resInfo.ResRelativePath?[..1], false);
			var count = 0;
			using (var helper = new SQLiteHelper(dbPath))
			{
				count = await helper.DeleteAsync<LocalResBase>(resInfo);
				// Image rows go even when no resource row matched.
				await helper.ExecuteNonQueryAsync("DELETE FROM img_info WHERE res_id='" + resInfo.Id?.Replace("'", "''") + "'");
			}
			if (count > 0)
			{
				// Runs only when a resource row was removed.
				TimeDbOperation(dbPath);
			}
			return count > 0;
		}
	}
}
