namespace PelneZa
{
    /// <summary>
    /// 软件模式
    /// </summary>
    public enum SoftwareMode
    {
        /// <summary>个人版</summary>
        Personal,
        /// <summary>企业版</summary>
        Enterprise,
        /// <summary>离线</summary>
        Offline,
        /// <summary>零售（经销商）版</summary>
        Retail
    }
}
