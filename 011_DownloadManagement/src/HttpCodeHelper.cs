/*
 * Turns a numeric HTTP status code into a display line for the download code. CodeString is the
 * only member and is static, so there is no instance or shared state. It sorts the code into bands
 * by nested comparisons: values up to 206, the single 3xx codes 300 to 307, the 400 to 499 band,
 * and the single 5xx codes 500 to 505. Inside each band it picks a fixed bilingual text. Whatever
 * text is picked, or none, is then appended to the same Chinese prefix and the number itself.
 */
namespace DownloadManagement
{
    /// <summary>
    /// Http server return code
    /// This class converts data to return information
    /// </summary>
    public class HttpCodeHelper
    {
        /// <summary>
        /// Gets the corresponding message based on the code parameter
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string CodeString(int code)
        {
            // Starts empty so that a code matching no branch still produces a result: the returned
            // line then holds only the prefix and the number. For example, 418 gives the prefix
            // followed by "418" and nothing else.
            var code_m = string.Empty;
            // This first band catches every value up to 206, including negatives and 1xx codes
            // other than 100 and 101. Those fall through every inner test and keep the empty text,
            // so 150 and -1 both end with no description.
            if (code <= 206)
            {
                // Inside this band only 100, 101 and 200 to 206 have texts; everything else at or
                // below 206 is left undescribed.
                if (code == 100)
                {
                    code_m = "continue(客户端应继续发送请求)";
                }
                else if (code == 101)
                {
                    code_m = "swtiching protocols(您请求要求服务器转换协议)";
                }
                else if (code == 200)
                {
                    code_m = "ok(可接受的请求)";
                }
                else if (code == 201)
                {
                    code_m = "created(请求产生一个新的资源对象)";
                }
                else if (code == 202)
                {
                    code_m = "accepted(此请求已接受，但是处理尚未完成)";
                }
                else if (code == 203)
                {
                    code_m = "no-authoritative-information(已经成功了，但返回的实体头可能是原始服务器提供的副本)";
                }
                else if (code == 204)
                {
                    code_m = "no-content(已经成功处理了您的请求，但是没有新的信息要返回)";
                }
                else if (code == 205)
                {
                    code_m = "reset-content(已经成功处理了您的请求，但是没有新的信息要返回)";
                }
                else if (code == 206)
                {
                    // 206 is the status a server sends when it honors a Range header and returns
                    // only part of the body.
                    code_m = "partial-content(已经成功处理了Getb请求，响应中主体内容是请求的资源的一部分)";
                }
            }
            else if (code == 300)
            {
                // Codes from 207 up reach this chain. Only the exact values 300 through 307 are
                // matched one by one, so 207 to 299, 308 and 399 all end with empty text.
                code_m = "multiple choices(请求资源可以找到很多地方，需要客户端选择一个，并跳过去)";
            }
            else if (code == 301)
            {
                code_m = "moved permanently(资源不可用，重定向到一个新的地址)";
            }
            else if (code == 302)
            {
                code_m = "found(实际是一个重定向script redirects)";
            }
            else if (code == 303)
            {
                code_m = "see other(我们有时会采取这种方法，以确保URL始终指向保持最新资源)";
            }
            else if (code == 304)
            {
                code_m = "not modified(资源未修改，因为上次该客户端有请求，客户端可以到浏览器中取资源)";
            }
            else if (code == 305)
            {
                code_m = "use proxy(不赞同：客户端请求必须通过指定代理的资源服务器)";
            }
            else if (code == 306)
            {
                code_m = "(unused)(这是原来HTTP规范里的，但不再使用)";
            }
            else if (code == 307)
            {
                code_m = "temporary redirect(您应该请求客户端请求从一个不同的URI到另一个，但后来客户端恢复请求到原来的URI)";
            }
            else if (code >= 400 && code < 500)
            {
                // Unlike the 3xx codes, 4xx codes are first gated by a range test. Codes 418 to
                // 499 enter this block, match nothing and keep the empty text.
                if (code == 400)
                {
                    code_m = "bad request(bad request. the syntax of request was bad, and could not be understood)";
                }
                else if (code == 401)
                {
                    code_m = "unauthorized(unauthorized. this resource requires username and password. see www-authenticate header)";
                }
                else if (code == 402)
                {
                    code_m = "payment required(payment required. this code is not currently supported, but is reserved for future use)";
                }
                else if (code == 403)
                {
                    code_m = "forbidden(please visit the website you are requesting.)";
                }
                else if (code == 404)
                {
                    code_m = "not found(this resource was not found on this server)";
                }
                else if (code == 405)
                {
                    code_m = "method not allowed(this method is not allowed for the requested resources)";
                }
                else if (code == 406)
                {
                    code_m = "not acceptable(the client rendering of resources, not in their browser compatibility or not supported)";
                }
                else if (code == 407)
                {
                    code_m = "proxy authentication required(need to enter a proxy server username and password authentication)";
                }
                else if (code == 408)
                {
                    code_m = "request timeout(the request timed out waiting for client)";
                }
                else if (code == 409)
                {
                    code_m = "conflict(definite request with the current resource status conflict. (in the release of the conflict file version, for example, by the upload file may be a PUT conflict))";
                }
                else if (code == 410)
                {
                    code_m = "Gone(请求的资源已被删除)";
                }
                else if (code == 411)
                {
                    code_m = "length required(服务器无法处理的请求相邻。当没有客户端请求头Content-Length，Content-Length 请求头字段)";
                }
                else if (code == 412)
                {
                    code_m = "precondition failed(请求标题字段中指定的一个或多个前提得不到满足)";
                }
                else if (code == 413)
                {
                    code_m = "request entity too large(客户端请求，该服务器拒绝处理)";
                }
                else if (code == 414)
                {
                    code_m = "request url too long(由于请求URL的请求，可能是一个GET参数请求，服务器仍然不会处理的服务器比URL更长“认为攻击”，防止攻击者得到服务器的密钥)";
                }
                else if (code == 415)
                {
                    code_m = "unsupported media type(附件类型不被服务器接受处理，因为它是一个不支持的文件格式)";
                }
                else if (code == 416)
                {
                    // 416 comes back when a requested byte range lies outside the resource, for
                    // example when the start offset is at or past the resource's length.
                    code_m = "requested range not satisfiable(不能满足客户端的Range头请求)";
                }
                else if (code == 417)
                {
                    code_m = "expectation failed(期待标头不能被请求)";
                }
            }
            else if (code == 500)
            {
                // After the 4xx band, only 500 through 505 are matched; 506 and above fall off the
                // end of the chain with empty text.
                code_m = "internal server error(服务器错误(比如CGI超时))";
            }
            else if (code == 501)
            {
                code_m = "not implemented(服务器不支持请求功能, 例如作家PUT没有实施处理)";
            }
            else if (code == 502)
            {
                code_m = "bad gateway(客户端作为一个网关或代理服务器访问服务器，无效的服务器上游)";
            }
            else if (code == 503)
            {
                code_m = "service unavailable(服务器使用临时性止损暂不迎合的要求。该请求允许客户端发出服务器超载或下降。这样的外表上不会永久条件，这种形式的响应是合适的。)";
            }
            else if (code == 504)
            {
                code_m = "gateway timeout(客户端作为一个网关或代理服务器访问服务器，超时的主要服务器)";
            }
            else if (code == 505)
            {
                code_m = "http version not supported(服务器不支持的http协议的请求)";
            }
            // The number and text are joined with no separator, so 404 yields the prefix, then
            // "404", then "not found(...)" directly after it.
            return $"http响应返回状态为：{code}{code_m}";
        }
    }


}
