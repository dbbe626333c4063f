/*
 * Lets objects be written to and read back from a stream in binary form through one shared
 * BinaryFormatter; ByteDeserialize expects the stream positioned at data that ByteSerialize wrote.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


namespace DownloadManagement.BlockHelper
{
    public class Formatter
    {
        /// <summary>
        /// Created once when the class is first used, then reused by every call.
        /// </summary>
        static BinaryFormatter formatter = new BinaryFormatter();

        /// <summary>
        /// 进行序列化
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="obj"></param>
        public static void ByteSerialize(Stream stream, object obj)
        {
            formatter.Serialize(stream, obj);
        }

        /// <summary>
        /// 进行反序列化
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static object ByteDeserialize(Stream stream)
        {
            return formatter.Deserialize(stream);
        }
    }
}
