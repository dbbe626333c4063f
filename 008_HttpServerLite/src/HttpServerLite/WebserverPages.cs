namespace HttpServerLite
{
    /// <summary>
    /// Bodies sent when no route answers a request or a route fails.
    /// </summary>
    public class WebserverPages
    {
        public string Default404Page { get; set; } = "<html><head><title>404 Not Found</title></head><body><h1>404 Not Found</h1></body></html>";

        public string Default500Page { get; set; } = "<html><head><title>500 Internal Server Error</title></head><body><h1>500 Internal Server Error</h1></body></html>";
    }
}
