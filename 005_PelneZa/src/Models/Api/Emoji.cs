/*
 * Binds an emoji's JSON title, url and value, then derives values that are never serialized: a
 * number from value, the image file name taken from url, and a name plus high-resolution image
 * pair for storage.
 */
namespace PelneZa.Models.Api
{
    public class Emoji
    {
        [Newtonsoft.Json.JsonProperty("title")]
        public string Name { get; set; }
        [Newtonsoft.Json.JsonProperty("url")]
        public string Source { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// 表情的编号（value 为数字时）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int Num => int.TryParse(Value, out var num) ? num : 0;

        /// <summary>
        /// 富文本中代表此表情的代码（编号的文字）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Code => Num.ToString();

        /// <summary>
        /// 表情图片（EmojiBiaoQing 资源下的文件名，取自 url 的文件名）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Image => System.IO.Path.GetFileName(Source ?? "");

        /// <summary>
        /// 存储形式：Key 为名称，HImage 为高清图片（同名的 @2x 文件）
        /// </summary>
        public (string Key, string HImage) ToStore()
        {
            var image = Image;
            var hImage = string.IsNullOrEmpty(image) ? null : System.IO.Path.GetFileNameWithoutExtension(image) + "@2x" + System.IO.Path.GetExtension(image);
            return (Name, hImage);
        }
    }
}
