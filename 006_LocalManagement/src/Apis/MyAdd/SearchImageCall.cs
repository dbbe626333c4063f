using System.Collections.Generic;
using System.Threading.Tasks;
using LocalManagement.Models.Api;
using PelneZa;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 以图搜图请求：表单字段与图片文件一起以 multipart/form-data 提交到 <see cref="UrlMyAdd.SearchImage"/>
    /// </summary>
    public class SearchImageCall
    {
        /// <summary>
        /// 文本字段
        /// </summary>
        public Dictionary<string, object> formFields;

        /// <summary>
        /// 文件字段（字段名 → 文件路径）
        /// </summary>
        public Dictionary<string, List<string>> fileFields;

        public Task<WebResult<List<ResApiInfo>>> SearchImageAsync()
        {
            return GlobalInfo.Web.PostFilesAsync<WebResult<List<ResApiInfo>>>(UrlMyAdd.SearchImage, formFields, fileFields);
        }
    }
}
