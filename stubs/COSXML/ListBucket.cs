// Stand-in for the Tencent COS XML SDK bucket listing (not served): the listing result and its entries,
// only the members CloudRenderWindows reads (contentsList, key, size).
using System.Collections.Generic;

namespace COSXML.Model.Tag
{
    public sealed class ListBucket
    {
        public List<Contents> contentsList = new List<Contents>();

        public sealed class Contents
        {
            public string key;

            public long size;
        }
    }
}
