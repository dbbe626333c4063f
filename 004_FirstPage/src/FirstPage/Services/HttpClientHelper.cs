using PelneZa;
using System;
using System.Net.Http;

namespace FirstPage
{
    /// <summary>
    /// HTTP client of the detail page for the backend's plain (not encrypted) endpoints; relative paths go after ApiAddress.Main.
    /// </summary>
    public static class HttpClientHelper
    {
        private static HttpClient _client;

        public static HttpClient PrivateitniClient
        {
            get
            {
                if (_client == null)
                    _client = new HttpClient { BaseAddress = new Uri(ApiAddress.Main ?? "http://127.0.0.1/") };
                return _client;
            }
        }
    }
}
