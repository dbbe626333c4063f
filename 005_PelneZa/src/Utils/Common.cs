namespace Utils
{
    /// <summary>
    ///     Web 请求方式
    /// </summary>
    public enum PostDataType
    {
        /// <summary>
        ///     字符串
        /// </summary>
        String,

        /// <summary>
        ///     字符串(Byte)
        /// </summary>
        Byte,

        /// <summary>
        ///     文件path
        /// </summary>
        FilePath
    }

    /// <summary>
    ///     Web 返回类型
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        ///     字符串
        /// </summary>
        String,

        /// <summary>
        ///     字符串(Byte)
        /// </summary>
        Byte
    }

    /// <summary>
    /// Web 返回类型
    /// </summary>
    public enum ResultCookieType
    {
        /// <summary>
        /// 字符串
        /// </summary>
        String,

        /// <summary>
        /// CookieCollection格式
        /// </summary>
        CookieCollection
    }
}
