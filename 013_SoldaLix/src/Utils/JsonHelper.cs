/*
 * Wraps Newtonsoft.Json so that errors are logged through GlobalInfo.Log instead of thrown. A
 * failed serialization yields an empty string, and a failed deserialization yields default(T).
 */
namespace SoldaLix.Utils
{
    /// <summary>
    /// Json操作工具类
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 对象转换为Json字符串
        /// </summary>
        public static string JsonSerializer<T>(T obj)
        {
            string jsonString = string.Empty;
            try
            {
                Newtonsoft.Json.JsonSerializerSettings jsetting = new Newtonsoft.Json.JsonSerializerSettings();
                jsetting.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore; //忽略循环引用
                // With loops ignored, a reference back to an object already being written is
                // skipped instead of raising an error.
                jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(obj, jsetting);
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log($"【ObreNia】【Json序列化出错】", ex);
            }

            return jsonString;
        }

        /// <summary>
        /// 将json字符串转成T类型的对象
        /// </summary>
        public static T JsonDeserialize<T>(string jsonString)
        {
            T obj;
            try
            {
                // Malformed JSON or a type mismatch throws here. The catch turns it into
                // default(T), which is null for reference types.
                obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString);
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log($"【ObreNia】【Json反序列化出错】", ex);
                obj = default(T);
            }

            return obj;
        }
    }
}
