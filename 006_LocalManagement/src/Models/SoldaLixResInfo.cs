/*
 * Holds one resource's descriptive and setting values as public read-write properties, with no
 * logic of its own.
 */
using PelneZa;

namespace LocalManagement.Models
{
    public class SoldaLixResInfo
    {
        public DataType DataType { get; set; }

        /// <summary>
        /// Each string property starts as null, not empty, until a caller assigns it.
        /// </summary>
        public string Name { get; set; }

        public string Remarks { get; set; }

        public string ResPath { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>
        /// Each int property starts at zero until set.
        /// </summary>
        public int ClassifyId { get; set; }

        public string ClassifyName { get; set; }

        public string ResultFilePath { get; set; }

        public int OpenType { get; set; }

        public int ImageSourceType { get; set; }

        public int StyleId { get; set; }

        public int RendererId { get; set; }

        public int CopyTextureMode { get; set; }

        public int MaxVersion { get; set; }
    }
}
