/*
 * Builds and reads the string form of one resource record with its newest images.
 * GetLocalResDbCloudInfoString serializes a LocalResDbCloudInfo to JSON and passes it through
 * StringJoiner.WhEkt0agJ, while ConvertToLocalResDbCloudInfo calls WhEkt0agJ with another
 * StringJoiner member before deserializing.
 */
using PelneZa;
using LocalManagement.Utils.DataBase;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 返回信息：数据表云同步格式
    /// </summary>
    public class LocalResDbCloudInfo
    {
        /// <summary>
        /// 资源信息
        /// </summary>
        public LocalRes ResInfo { get; set; }

        /// <summary>
        /// 图片信息
        /// </summary>
        public List<LocalResImg> ImgList { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public LocalResDbCloudInfo()
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="imgList"></param>
        public LocalResDbCloudInfo(LocalRes resInfo, List<LocalResImg> imgList)
        {
            ResInfo = resInfo;
            ImgList = imgList;
        }

        /// <summary>
        /// 获取json字符串
        /// </summary>
        /// <param name="isRelated"></param>
        /// <param name="localRes"></param>
        /// <returns></returns>
        public static async Task<string> GetLocalResDbCloudInfoString(bool isRelated, LocalRes localRes)
        {
            var myDbAdd = new MyAddDbUtil(isRelated);

            // Saved first because localRes is changed in place below, so the caller gets its own
            // path back after serialization.
            var resRelativePath = localRes.ResRelativePath;

            var imgList = await myDbAdd.Db.GetNewestLocalResImage(localRes);

            // Only the serialized copy carries this path: ResRelDir, a backslash, then Id, so Id 5
            // gives ResRelDir\5.
            localRes.ResRelativePath = myDbAdd.Db.ResRelDir + @"\" + localRes.Id;

            // A null image list is serialized as an empty list.
            var str = StringJoiner.WhEkt0agJ(JsonHelper.JsonSerializer<LocalResDbCloudInfo>
                (new LocalResDbCloudInfo(localRes, imgList ?? new List<LocalResImg>())),
                StringJoiner.TWA3W3LZvu);

            localRes.ResRelativePath = resRelativePath;

            return str;
        }

        /// <summary>
        /// 是否能转成LocalResDbCloudInfo类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static LocalResDbCloudInfo ConvertToLocalResDbCloudInfo(string str)
        {
            // Calls WhEkt0agJ with KxLaKY0xiw, not the TWA3W3LZvu used when building the string,
            // and then deserializes the JSON.
            return JsonHelper.JsonDeserialize<LocalResDbCloudInfo>(StringJoiner.WhEkt0agJ(str, StringJoiner.KxLaKY0xiw));
        }
    }
}
