using System.Collections.Generic;

namespace PelneZa
{
    public class WebResult<T> : IWebResult
    {
        public int status { get; set; }
        public string msg { get; set; }
        public string token { get; set; }
        public T data { get; set; }
        public bool IsOk => true;
        public long service_time { get; set; }
    }

    public class PageData<T>
    {
        public int page { get; set; }
        public int pageSize { get; set; }
        public int total { get; set; }
        public List<T> list { get; set; }
    }

    /// <summary>
    /// Paged counterpart of WebResult; the payload carries page, pageSize, total and the items list
    /// rather than a bare value.
    /// </summary>
    public class WebPageResult<T> : IWebResult
    {
        public int status { get; set; }
        public string msg { get; set; }
        public PageData<T> data { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// Non-generic form for replies whose data payload has no fixed type; it stays an untyped
    /// object.
    /// </summary>
    public class WebResult : WebResult<object>
    {
    }

}
