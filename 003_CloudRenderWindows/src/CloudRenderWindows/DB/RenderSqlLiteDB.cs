/*
 * Saves render tasks to a local SQLite file under the environment path and reads them back. Each
 * call opens a new helper on that file and runs the table's create statement first, so the table
 * exists before any insert or read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models.DataBase;

namespace CloudRenderWindows.DB;

public abstract class RenderSqlLiteDB
{
    private static string NewDBPath = FileHelper.GetFileFullPath(new string[2] { AppHelper.EnvironmentPath, "RenderLocal.db" });

    public static async Task AddRenderTask(LLRender render)
    {
        SQLiteHelper _sql = new SQLiteHelper(NewDBPath);
        await _sql.ExecuteAsync(LLRender.GetCreateSql());
        // A row is inserted only when the lookup by TaskId returns null, so adding the same task
        // twice keeps a single row.
        if ((await _sql.GetByIdAsync<LLRender>(render.TaskId)) == null)
        {
            await _sql.InsertAsync(render, true);
        }
    }

    public static async Task<List<LLRender>> GetRenders()
    {
        SQLiteHelper _sql = new SQLiteHelper(NewDBPath);
        await _sql.ExecuteAsync(LLRender.GetCreateSql());
        return await _sql.FindListAsync<LLRender>();
    }
}
