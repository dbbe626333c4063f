using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement
{
    public static class SQLiteHelperExtensions
    {
        /// <summary>
        /// Every row of T's table.
        /// </summary>
        public static Task<List<T>> GetListAsync<T>(this SQLiteHelper helper)
        {
            return helper.FindListAsync<T>();
        }

        /// <summary>
        /// Compacts the database file (VACUUM) after deletes.
        /// </summary>
        public static int ExecuteShrinkMemory(this SQLiteHelper helper)
        {
            return helper.ExecuteAsync("VACUUM").GetAwaiter().GetResult();
        }
    }
}
