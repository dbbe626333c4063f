namespace HttpServerLite
{
    /// <summary>
    /// HTTP request methods.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        HEAD,
        PUT,
        POST,
        DELETE,
        PATCH,
        CONNECT,
        OPTIONS,
        TRACE
    }
}
