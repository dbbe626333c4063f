using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PelneZa.Utils
{
    /// <summary>
    /// XML文件数据序列化
    /// </summary>
    public class XmlUtil
    {
        /// <summary>
        /// 将对象数据保存到xml文件里
        /// </summary>
        public static void SaveToXml<T>(string filePath, T sourceObj) where T : class
        {
            // Any failure, including a bad path or an unserializable type, is swallowed; the
            // caller gets no sign the file was not written.
            try
            {
                var mySerializer = new XmlSerializer(typeof(T));

                // The file is overwritten, not appended, and written as UTF-8 with a byte order
                // mark.
                using (var myWriter = new StreamWriter(filePath, false, new UTF8Encoding(true)))
                {
                    mySerializer.Serialize(myWriter, sourceObj);
                }
            }
            catch { }
        }

        /// <summary>
        /// 将对象数据保存到xml文件里
        /// </summary>
        public static void SaveToXml<T>(string filePath, T sourceObj, XmlAttributeOverrides attributeOverrides) where T : class
        {
            try
            {
                var mySerializer = new XmlSerializer(typeof(T), attributeOverrides);

                // This overload uses StreamWriter's default encoding, which writes no byte order
                // mark, unlike the overload above.
                using (var myWriter = new StreamWriter(filePath))
                {
                    mySerializer.Serialize(myWriter, sourceObj);
                }
            }
            catch { }
        }

        /// <summary>
        /// 从xml文件里将对象数据恢复出来
        /// </summary>
        public static T LoadXml<T>(string filePath) where T : class
        {
            // A missing file and an unreadable or mismatched file both give null, so callers
            // cannot tell them apart.
            if (File.Exists(filePath) == false)
                return null;

            try
            {
                var reader = new XmlSerializer(typeof(T));
                using (var file = new StreamReader(filePath))
                {
                    object obj = reader.Deserialize(file);
                    // "as" yields null rather than throwing if the root element deserializes to
                    // another type.
                    return obj as T;
                }
            }
            catch
            {
                return null;
            }
        }

        public static T LoadXml<T>(string filePath, XmlAttributeOverrides attributeOverrides) where T : class
        {
            if (File.Exists(filePath) == false)
                return null;

            try
            {
                var reader = new XmlSerializer(typeof(T), attributeOverrides);
                using (var file = new StreamReader(filePath))
                {
                    object obj = reader.Deserialize(file);
                    return obj as T;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
