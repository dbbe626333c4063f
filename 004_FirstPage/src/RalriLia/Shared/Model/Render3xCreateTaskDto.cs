/*
 * Request body for creating render tasks: the model file's OSS path, bucket and domain, plus the
 * file numbers to batch in one request.
 */
using System.Collections.Generic;

namespace RalriLia.Shared.Model
{
    public class Render3xCreateTaskDto
    {
        /// <summary>
        /// 模型文件oss上的地址
        /// </summary>
        public string OssPath
        {
            get; set;
        } = null!;

        /// <summary>
        /// oss库
        /// </summary>
        public string OssBucket
        {
            get; set;
        } = null!;
        /// <summary>
        /// oss域名
        /// </summary>
        public string OssDomain
        {
            get; set;
        } = null!;

        /// <summary>
        /// 文件编号（一定要是一次请求株式会社多个数据，这样可以按照请求获取回组装成JSON模型数据
        /// </summary>
        public List<long> TaskNumbers
        {
            // Unlike the string properties, this has no initializer, so it stays null until set.
            get;set;
        }
    }
}
