/*
 * Wraps API replies in a status, msg, token and data envelope that Json.NET serialises by these
 * lowercase property names; status 1 means success and the Failed helpers produce status 0. Extra
 * accessors marked JsonIgnore map onto the same backing properties and add no JSON fields.
 * PageData<T> holds one page of items, WebPageResult<T> wraps such a page as its data, and the
 * non-generic WebResult fixes T to object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelneZa
{
    public class WebResult<T> : IWebResult
    {
        public WebResult() { }

        public WebResult(int status, string msg, T data)
        {
            this.status = status;
            this.msg = msg;
            this.data = data;
        }

        /// <summary>
        /// 失败的结果（status 为 0）
        /// </summary>
        public static WebResult<T> Failed(string msg) => new WebResult<T>(0, msg, default);

        /// <summary>
        /// 取另一结果的状态、消息和 token
        /// </summary>
        public void Merge(IWebResult other)
        {
            // Copies status, msg and token only; data and service_time keep their own values.
            status = other.status;
            msg = other.msg;
            token = other.token;
        }

        public int status { get; set; }
        public string msg { get; set; }
        public string token { get; set; }
        public T data { get; set; }
        public long service_time { get; set; }

        /// <summary>
        /// 接口成功时 status 为 1
        /// </summary>
        [JsonIgnore]
        public bool IsOk => status == 1;
        /// <summary>
        /// Each alias reads or writes the same status, msg or data property, so setting Code or
        /// Message changes what is serialised. MsgTxt has no setter.
        /// </summary>
        [JsonIgnore]
        public bool Succeeded => IsOk;
        [JsonIgnore]
        public bool success => IsOk;
        [JsonIgnore]
        public bool Success => IsOk;
        [JsonIgnore]
        public int Status { get => status; set => status = value; }
        [JsonIgnore]
        public int Code { get => status; set => status = value; }
        [JsonIgnore]
        public string Message { get => msg; set => msg = value; }
        [JsonIgnore]
        public string Msg { get => msg; set => msg = value; }
        [JsonIgnore]
        public string MsgTxt => msg;
        [JsonIgnore]
        public T Data { get => data; set => data = value; }
        [JsonIgnore]
        public T ResultObject { get => data; set => data = value; }
    }

    public class PageData<T>
    {
        public PageData() { }

        /// <summary>
        /// 由接口返回的原始数据（JSON 对象）生成
        /// </summary>
        public PageData(object data)
        {
            if (data == null)
                return;
            // Converts the object through a JToken, so members whose names match page, pageSize,
            // total or list are picked up and absent ones stay at their defaults. walletPagination
            // is not copied.
            var page = Newtonsoft.Json.Linq.JToken.FromObject(data).ToObject<PageData<T>>();
            this.page = page.page;
            pageSize = page.pageSize;
            total = page.total;
            list = page.list;
        }

        public int page { get; set; }
        public int pageSize { get; set; }
        public int total { get; set; }
        public List<T> list { get; set; }

        /// <summary>
        /// 钱包分页（用户优惠券列表把分页放在这里）
        /// </summary>
        public PageData<T> walletPagination { get; set; }
    }

    public class WebPageResult<T> : IWebResult
    {
        public WebPageResult() { }

        public WebPageResult(int status, string msg, List<T> list, int total)
        {
            this.status = status;
            this.msg = msg;
            // Sets only list and total, so page and pageSize stay 0. Through Failed, a three-item
            // list gives total 3, and a null list gives total 0.
            data = new PageData<T> { list = list, total = total };
        }

        /// <summary>
        /// 失败的结果（status 为 0）
        /// </summary>
        public static WebPageResult<T> Failed(string msg, List<T> list) => new WebPageResult<T>(0, msg, list, list?.Count ?? 0);

        [JsonIgnore]
        public bool IsOk => status == 1;

        public int status { get; set; }
        public string msg { get; set; }
        public PageData<T> data { get; set; }
        public string token { get; set; }
    }

    public class WebResult : WebResult<object>
    {
        public WebResult() { }

        /// <summary>
        /// Passes data straight to the base class; the new Failed below hides the base one so that
        /// it returns the non-generic type.
        /// </summary>
        public WebResult(int status, string msg, object data) : base(status, msg, data) { }

        /// <summary>
        /// 失败的结果（status 为 0）
        /// </summary>
        public static new WebResult Failed(string msg) => new WebResult(0, msg, null);
    }

}
