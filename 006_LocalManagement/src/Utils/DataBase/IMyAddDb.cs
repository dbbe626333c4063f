using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    public interface IMyAddDb
    {
        /// <summary>
        /// Returns false for non-numeric input or when no undeleted row matches.
        /// </summary>
        public Task<bool> updateDb(string disk, string resId, string syncTime);

        public Task<List<LocalResImg>> getLocalResImgList(LocalRes resInfo);
    }
}
