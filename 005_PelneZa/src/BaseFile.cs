/*
 * Holds a file's name, folder path, byte size and hash string; each property just reads or writes
 * its own private field with no checks, so nulls and any size value are stored exactly as given.
 */
using System.IO;
using System.Security.Cryptography;

namespace PelneZa
{
    /// <summary>
    /// 封装了文件名、路径、文件大小，用于这些信息的传输
    /// </summary>
    public abstract class BaseFile
    {
        private string m_Name;
        private string m_Path;
        /// <summary>
        /// Being an int, this holds at most int.MaxValue bytes, so a long FileInfo.Length has to be
        /// cast down to fit.
        /// </summary>
        private int m_FileSize;
        private string m_Hash;
        /// <summary>
        /// 获取或设置文件名（不包含路径）
        /// </summary>
        /// <value>文件名</value>
        public string Name
        {
            get => m_Name;
            set => m_Name = value;
        }
        /// <summary>
        /// 获取或设置文件的路径（不包含文件名）
        /// </summary>
        /// <value>文件路径</value>
        public string Path
        {
            get => m_Path;
            set => m_Path = value;
        }
        /// <summary>
        /// 获取或设置文件大小，相当于FileInfo.Length，单位:B
        /// </summary>
        /// <value>文件大小，为B，FileInfo.Lenght的返回值</value>
        public int FileSize
        {
            get => m_FileSize;
            set => m_FileSize = value;
        }
        public string Hash
        {
            get => m_Hash;
            set => m_Hash = value;
        }
        ///<inheritdoc/>
        protected BaseFile()
        {
            
        }
    }


}
