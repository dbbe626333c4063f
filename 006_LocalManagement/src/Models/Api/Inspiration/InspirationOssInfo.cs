/*
 * Bundles a list of InspirationImgOssInfo entries with one OssTokenInfo for the whole list.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.Inspiration
{
    public class InspirationOssInfo
    {
        public List<InspirationImgOssInfo> image_list { get; set; }

        public OssTokenInfo oss_token_info { get; set; }
    }
}
