namespace PelneZa
{
    /// <summary>
    /// JSON 序列化（与 SoldaLix 的 JsonHelper 相同）
    /// </summary>
    public static class JsonHelper
    {
        public static string JsonSerializer<T>(T obj)
        {
            string jsonString = string.Empty;
            try
            {
                Newtonsoft.Json.JsonSerializerSettings jsetting = new Newtonsoft.Json.JsonSerializerSettings();
                jsetting.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore; //忽略循环引用
                jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(obj, jsetting);
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log.Error("【Json序列化出错】", ex);
            }

            return jsonString;
        }

        /// <summary>
        /// 按匿名类型的样子解析 JSON
        /// </summary>
        public static T JsonToAnonymousType<T>(string json, T anonymousTypeObject) => Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(json, anonymousTypeObject);

        public static T JsonDeserialize<T>(string jsonString)
        {
            T obj;
            try
            {
                obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString);
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log.Error("【Json反序列化出错】", ex);
                obj = default(T);
            }

            return obj;
        }
    }
}
