/*
 * Turns a JSON error response stream into text giving the error code and message, in the two-line
 * layout shown below. FormatString gets a UFileError from JsonObject, which deserializes the
 * stream with DataContractJsonSerializer, and returns "" when the stream is null.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;


namespace CloudRenderWindows.Transfer
{
    public class UFileErrorSerializer
    {
        // 根据Response获取错误描述字符串
        // 为了适合pythonsdk的输出格式，这里定义如下
        // Error code:58220
        // Error message: Body has no data
        public static string FormatString(Stream resp)
        {
            UFileError err;
            // A null result from JsonObject casts to null, so a null stream ends at the return ""
            // below.
            err = (UFileError)JsonObject(resp);
            if (err != null)
            {
                return String.Format(
                    "Error code:{0}\r\nError message: {1}\r\n",
                    err.GetRetCode(), err.GetErrMsg());
            }

            return "";
        }


        // resp: input data, returns UFileError
        public static object JsonObject(Stream resp)
        {
            if (resp != null)
            {
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(UFileError));
                // Reads from the stream's current position, and a serialization exception thrown
                // on malformed JSON reaches FormatString's caller.
                UFileError jsonObject = (UFileError)json.ReadObject(resp);
                return jsonObject;
            }
            else
                return null;
        }

    }
}
