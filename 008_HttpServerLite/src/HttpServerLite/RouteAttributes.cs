using System;

namespace HttpServerLite
{
    /// <summary>
    /// Marks a public static method taking an HttpContext and returning a Task as the handler of a method and path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class StaticRouteAttribute : Attribute
    {
        public HttpMethod Method { get; }
        public string Path { get; }

        public StaticRouteAttribute(HttpMethod method, string path)
        {
            Method = method;
            Path = path;
        }
    }

    /// <summary>
    /// Marks a public static method as the handler of a content path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContentRouteAttribute : Attribute
    {
        public string Path { get; }

        public ContentRouteAttribute(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Marks a handler for a path with {parameters}.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ParameterRouteAttribute : Attribute
    {
        public HttpMethod Method { get; }
        public string Path { get; }

        public ParameterRouteAttribute(HttpMethod method, string path)
        {
            Method = method;
            Path = path;
        }
    }

    /// <summary>
    /// Marks a handler for paths matching a regular expression.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class DynamicRouteAttribute : Attribute
    {
        public HttpMethod Method { get; }
        public string Path { get; }

        public DynamicRouteAttribute(HttpMethod method, string path)
        {
            Method = method;
            Path = path;
        }
    }
}
