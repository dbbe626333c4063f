// Stand-in for the COS upload pool: an upload sent by TaskCompletion.MultiUpload is already whole, so
// adding it to the pool only checks that the upload produced its parts.
using System.Collections.Generic;

namespace PelneZa.Business
{
    public static class StoreAgent
    {
        public static bool AddToPool(TencentTransfer transfer, List<string> parts, string storePath)
        {
            return transfer != null && parts != null && parts.Count > 0;
        }
    }
}
