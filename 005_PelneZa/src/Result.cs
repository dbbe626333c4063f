using System;

namespace PelneZa
{
    /// <summary>
    /// 带状态的返回结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Result<T> : IDisposable
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsOk { get; set; } = false;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 返回的内容
        /// </summary>
        public T Data { get; set; }

        public Result() { }

        /// <param name="e"></param>
        /// <param name="msg"></param>
        public Result(Exception e, string msg = null)
        {
            // Data stays default here, so an exception result never carries a payload.
            this.IsOk = false;
            // The stack trace is appended directly after the exception message with no separator,
            // and the optional msg comes first, separated by a space.
            this.Message = msg != null ? $"{msg} {e.Message}{e.StackTrace}" : $"{e.Message}{e.StackTrace}";
        }

        /// <summary>
        /// 构建成功或者失败的结果
        /// </summary>
        /// <param name="isOk">成功标志</param>
        /// <param name="data">成功时的数据</param>
        /// <param name="msg">失败时的结果</param>
        public Result(bool isOk, T data, string msg = null)
        {
            IsOk = isOk;
            Message = msg;
            Data = data;
        }

        /// <summary>
        /// 创建成功结果
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        public Result(string msg, T data)
        {
            // This overload always marks success; an empty string replaces a null message so
            // Message is never null on this path.
            IsOk = true;
            Message = msg ?? "";
            Data = data;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            string data;
            // A string is shown as is and a byte array is decoded with the platform default
            // encoding; any other value uses its own ToString, and a null Data stays null.
            if (Data is string) data = Data as string;
            else if (Data is byte[]) data = System.Text.Encoding.Default.GetString(Data as byte[]);
            else data = Data?.ToString();
            // Output is "Result:" followed by JSON, e.g. Result:{"isOk":true,"Msg":"","data":"x"},
            // assuming ToJson serializes the anonymous object.
            return "Result:" + new { isOk = IsOk, Msg = Message, data }.ToJson();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Only clears the reference to Data; the payload itself is not disposed, and calling
            // this on the shared Ok instance affects every holder.
            this.Data = default;
        }
    }

    /// <summary>
    /// 带状态的返回结果
    /// </summary>
    public sealed class Result : Result<object>
    {
        /// <summary>
        /// 未带数据的成功实体，可用于作为成功的结果，但并不推荐大量的创建和使用
        /// </summary>
        public static Result Ok { get; } = new Result();

        /// <summary>
        /// The parameterless Result reports success, unlike Result&lt;T&gt;(), whose IsOk defaults
        /// to false.
        /// </summary>
        public Result() : base(true, null)
        {
        }

        /// <summary>
        /// 成功时的构造
        /// </summary>
        public Result(string msg, object data) : base(true, data, msg) { }

        /// <summary>
        /// 异常的构造
        /// </summary>
        public Result(Exception e, string msg = null) : base(e, msg) { }

        /// <param name="isOk"></param>
        /// <param name="data"></param>
        /// <param name="msg"></param>
        public Result(bool isOk, object data, string msg = null) : base(isOk, data, msg) { }


        /// <summary>
        /// 由通用的结果参数得到
        /// </summary>
        /// <param name="result"></param>
        public Result(Result<object> result) : this(result.IsOk, result.Data, result.Message) { }
    }
}
