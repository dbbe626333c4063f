using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace PelneZa
{
    public static class EnumHelper
    {
        /// <summary>
        /// 枚举值的 [Description] 文字，没有时为值的名称
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// 数据类型的源文件扩展名（不含点）
        /// </summary>
        public static IEnumerable<string> TypeExtensions(this DataType type)
        {
            switch (type)
            {
                case DataType.Model:
                    return new[] { "max", "fbx", "obj", "3ds", "skp", "c4d", "blend" };
                case DataType.SU:
                case DataType.Su:
                    return new[] { "skp" };
                case DataType.Material:
                    return new[] { "mat", "max" };
                case DataType.LightCase:
                    // 光影方案是一个 3ds Max 场景（SoldaLix 的 SaveMaxScenes 写出）
                    return new[] { "max" };
                case DataType.Light:
                    return new[] { "ies" };
                case DataType.Script:
                    return new[] { "ms", "mse", "mzp", "mcr" };
                case DataType.Texture:
                case DataType.Image:
                case DataType.Img:
                case DataType.Inspiration:
                case DataType.Picture:
                    return new[] { "jpg", "jpeg", "png", "bmp", "gif", "tif", "tiff", "tga", "webp", "hdr", "exr" };
                case DataType.Video:
                    return new[] { "mp4", "avi", "mov", "wmv", "mkv", "flv" };
                case DataType.Music:
                case DataType.Audio:
                    return new[] { "mp3", "wav", "flac", "aac", "ogg" };
                default:
                    return new string[0];
            }
        }
    }
}
