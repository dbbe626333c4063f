/*
 * Holds four resource counts by kind as plain integers, each 0 until set.
 */
using LocalManagement.Utils;

namespace LocalManagement.Models.V2.Api
{
    public class ResTotalInfo
    {
        public int common_use_num { get; set; }

        public int local_num { get; set; }


        public int down_num { get; set; }


        public int favorite_num { get; set; }

    }
}
