/*
 * Downloads a single object from an Aliyun OSS bucket to a local file, and lists the object keys
 * under a prefix while adding up their sizes. Both methods build a new OssClient from the
 * endpoint, access key pair and security token held in the OssTokenInfo given at construction. No
 * shared client or other state is kept between calls. Errors are logged through GlobalInfo.Log
 * instead of being thrown, so callers see them only as a false result or a shorter list.
 */
using System;
using PelneZa;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows;
using Aliyun.OSS;
using LocalManagement.Models.Api;
using LocalManagement.Models;
using PelneZa.Utils;
using System.IO;
using Aliyun.OSS.Common;

namespace LocalManagement.Utils
{
    /// <summary>
    /// Holds the OSS credentials and an optional progress callback; the callback receives the count
    /// of bytes transferred so far, not a percentage.
    /// </summary>
    public class AliyunUtil
    {
        #region Fields
        /// <summary>
        /// OSS账户信息
        /// </summary>
        private readonly OssTokenInfo _ossInfo;
        /// <summary>
        /// 下载进度回调函数
        /// </summary>
        private readonly Action<long> _progressAction;

        #endregion

        #region Constructors
        /// <summary>
        /// 阿里云操作助手
        /// </summary>
        /// <param name="ossInfo"></param>
        /// <param name="progressAction"></param>
        public AliyunUtil(OssTokenInfo ossInfo, Action<long> progressAction = null)
        {
            _ossInfo = ossInfo;
            _progressAction = progressAction;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 下载阿里云文件
        /// </summary>
        /// <param name="serverFilePath">文件的服务器路径</param>
        /// <param name="localPath">保存的本地路径</param>
        /// <returns></returns>
        public bool DownloadFile(string serverFilePath, string localPath)
        {
            var isSuccess = false;
            try
            {
                string bucket = _ossInfo.BucketName;
                // A new client is made on every call, so the credentials in effect are whatever
                // _ossInfo held when the call was made.
                OssClient ossClient = new OssClient(_ossInfo.Endpoint,_ossInfo.AccessKeyId, _ossInfo.AccessKeySecret, _ossInfo.SecurityToken);
                var getRequest = new GetObjectRequest(bucket, serverFilePath); 
                // The progress handler is attached only when a callback was supplied; it forwards
                // the SDK's running TransferredBytes total.
                if (_progressAction != null)
                {
                    //下载文件进度
                    getRequest.StreamTransferProgress += (s, e) => {
                        _progressAction?.Invoke(e.TransferredBytes);
                    };
                }
                // The loop body runs once: the break after isSuccess is set always ends it, and an
                // exception leaves it by way of the catch blocks.
                do
                {
                    using (var objStream = ossClient.GetObject(getRequest).Content)
                    {

                        // FileMode.Create truncates an existing file at localPath, so no bytes
                        // from an older copy are left behind.
                        using var fs = new FileStream(localPath, FileMode.Create);
                        int s = 1024 * 1024;
                        byte[] buffer = new byte[s];
                        for (; ; )
                        {
                            s = objStream.Read(buffer, 0, s);
                            fs.Write(buffer, 0, s);

                            // Read returns 0 only at the end of the stream; the zero-length Write
                            // just before this check writes nothing.
                            if (s == 0)
                            {
                                break;
                            }
                        }

                    }
                    isSuccess = true;
                    break;
                } while (true);
            }
            catch (OssException x)
            {
                // isSuccess is already false at this point; the assignment makes the failure
                // result explicit in both catch blocks.
                isSuccess = false;
                GlobalInfo.Log.Error(x);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                GlobalInfo.Log.Error(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// 获取某个路径下的所有文件
        /// </summary>
        /// <param name="serverPath">服务器路径</param>
        /// <param name="totalSize"></param>
        /// <returns></returns>
        public List<string> GetFileList(string serverPath, out long totalSize)
        {
            var pathList = new List<string>();
            // totalSize is set before the try block so the out parameter is always assigned, even
            // when the first request throws.
            totalSize = 0;
            try
            {
                var listRequest = new ListObjectsRequest(_ossInfo.BucketName)
                {
                    Prefix = serverPath
                };
                var ossClient = new OssClient(_ossInfo.Endpoint, _ossInfo.AccessKeyId, _ossInfo.AccessKeySecret, _ossInfo.SecurityToken);
                ObjectListing result;
                // The listing comes one page at a time; the next page starts at NextMarker.
                do
                {
                    result = ossClient.ListObjects(listRequest);

                    foreach (var summary in result.ObjectSummaries)
                    {
                        // Keys are added in the order OSS returns them; any entries that are
                        // directory placeholders under the prefix are included too.
                        pathList.Add(summary.Key);
                        totalSize += summary.Size;
                    }
                    listRequest.Marker = result.NextMarker;
                } while (result.IsTruncated);
            }
            catch (Exception ex)
            {
                // A failure on a later page keeps the keys and sizes already gathered. For
                // example, if the first page added 1000 keys and the second page throws, 1000 keys
                // are returned with their summed size.
                GlobalInfo.Log.Error(ex);
            }
            return pathList;
        }
        #endregion
    }
}
