/*
 * Maps a render task row, keyed by task ID, to its save path, and supplies the SQL that creates
 * its table when it is absent.
 */
namespace PelneZa.Models.DataBase
{
    public class LLRender
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        [KeyAttr(IsKey = true)]
        public long TaskId { get; set; }
        /// <summary>
        /// 任务存储路径
        /// </summary>
        public string TaskSavePath { get; set; }

        public static string GetCreateSql()
        {
            return "create table if not exists llrender (TaskId INTEGER PRIMARY KEY,TaskSavePath VARCHAR(255)); ";
        }
    }
}
