// Stand-in for the Aliyun OSS SDK utilities (not served): the Content-MD5 value (base64 of the MD5 digest).
using System;
using System.IO;
using System.Security.Cryptography;

namespace Aliyun.OSS.Util
{
    public static class OssUtils
    {
        public static string ComputeContentMd5(Stream input, long partSize)
        {
            using (var md5 = MD5.Create())
            {
                var buffer = new byte[81920];
                long left = partSize;
                int read;
                while (left > 0 && (read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
                {
                    md5.TransformBlock(buffer, 0, read, null, 0);
                    left -= read;
                }
                md5.TransformFinalBlock(new byte[0], 0, 0);
                return Convert.ToBase64String(md5.Hash);
            }
        }
    }
}
