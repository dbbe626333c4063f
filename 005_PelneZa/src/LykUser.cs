namespace PelneZa
{
    /// <summary>
    /// 当前用户使用的接口
    /// </summary>
    public class LykUser
    {
        /// <summary>
        /// 接口种类（<see cref="ApiAddress.ApiType"/>）：企业版为 Wss，个人版为 ShJt11
        /// </summary>
        public int UseApi => (int)(GlobalInfo.IsEnterprise ? ApiAddress.ApiType.Wss : ApiAddress.ApiType.ShJt11);
    }
}
