/*
 * Uploads a local file to OSS in parts of a configured size, keeping resume data in an XML config
 * file so an interrupted upload can continue later. Start reuses the upload id stored on this
 * file's record element, or starts a new multipart upload. DoMultipartUpload then reads the
 * recorded part ETags, uploads the remaining parts in order, rewrites the record after each part,
 * and completes the object once every part is present. On success the record is removed from the
 * config file and other records are kept. Record writes and record clearing run on background
 * tasks that are not awaited.
 */
using Aliyun.OSS;
using PelneZa;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
#pragma warning disable CS1591

namespace LocalManagement.Utils
{
    /// <summary>
    /// Oss分块上传工具类
    /// </summary>
    public class OssMultipartUploadUtil
    {
        /// <summary>
        /// 上传任务Id
        /// </summary>
        private string _uploadId = null;

        /// <summary>
        /// 分片数量
        /// </summary>
        private int _partCount = 0;
        /// <summary>
        /// 本地文件路径
        /// </summary>
        private readonly string _loadFilePath;
        /// <summary>
        /// oss云端文件完整全路径
        /// </summary>
        private readonly string _ossObjectFullPath;
        /// <summary>
        /// oss文件配置路径
        /// </summary>
        private readonly string _ossConfigPath;

        /// <summary>
        /// oss客户端
        /// </summary>
        private readonly OssClient _ossClient;
        /// <summary>
        /// oss配置文件
        /// </summary>
        private readonly XmlConfigUtil _ossConfigUtil;
        /// <summary>
        /// 当前上传分块编号
        /// </summary>
        private string _ossPartNumberXPath;
        /// <summary>
        /// 当前上传块起始位置
        /// </summary>
        private string _ossPartByteOffsetXPath;
        /// <summary>
        /// 上传完成的文件Id
        /// </summary>
        private string _ossFileIdXPath;
        /// <summary>
        /// oss存储空间名称
        /// </summary>
        private string _bucketName;
        /// <summary>
        /// 每块数据量
        /// </summary>
        private int _partSize;

        /// <summary>
        /// oss分块上传工具
        /// </summary>
        /// <param name="loadFilePath">本地文件全路径</param>
        /// <param name="ossObjectFullPath">oss云端存储对象全路径(oss报错路径不包括根目录)</param>
        /// <param name="ossConfigPath">oss文件配置路径(包含文件名)</param>
        public OssMultipartUploadUtil(string loadFilePath, string ossObjectFullPath, string ossConfigPath)
        {
            //文件其实位置
            _loadFilePath = loadFilePath;
            //上传至oss上的文件存储位置
            _ossObjectFullPath = ossObjectFullPath;
            //oss文件信息配置路径
            _ossConfigPath = ossConfigPath;
            // The same XML file holds the upload id and the part ETags that let a later Start
            // resume this upload.
            _ossConfigUtil = XmlConfigUtil.Open(ossConfigPath);
            //初始化参数
            _ossClient = new OssClient(Commons.OssConfig.EndPoint, Commons.OssConfig.AccessKeyId, Commons.OssConfig.AccessKeySecret);
            _bucketName = Commons.OssConfig.BucketName;
            // _partCount in DoMultipartUpload is derived from this part size.
            _partSize = CollectErrorUtil.PartSize;
        }
        /// <summary>
        /// 分小块分段上传
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Start()
        {
            //读取已记录的上传任务,没有则建立新的上传任务
            var record = _ossConfigUtil.GetXElement(GetRecordPartNumberXPath());
            // If the record or its UploadId attribute is absent, a new upload is started; if that
            // also fails, _uploadId is null and DoMultipartUpload returns false.
            _uploadId = record?.Attribute(GetAttrName())?.Value ?? DealUploadId();

            //上传主逻辑
            return await DoMultipartUpload();
        }

        /// <summary>
        /// 启动新的上传任务
        /// </summary>
        /// <returns></returns>
        private string DealUploadId()
        {
            string uploadId = null;
            try
            {
                InitiateMultipartUploadRequest initiateMultipartUploadRequest = new InitiateMultipartUploadRequest(_bucketName, _ossObjectFullPath);
                //返回上传任务id
                uploadId = _ossClient.InitiateMultipartUpload(initiateMultipartUploadRequest).UploadId;
            }
            catch (Exception ex)
            {
                // The error is logged and null is returned, so Start ends with false rather than
                // throwing.
                LogUtil.WriteError(GetType().Name, nameof(DealUploadId), ex);
                uploadId = null;
            }

            return uploadId;
        }

        /// <summary>
        /// 分块上传
        /// </summary>
        /// <returns></returns>
        private async Task<bool> DoMultipartUpload()
        {
            try
            {
                //没有上传任务
                if (string.IsNullOrEmpty(_uploadId))
                {
                    return false;
                }
                // Part ETags left by an earlier run are read before the file is checked, so the
                // loop below can skip parts already uploaded.
                var partETags = GetExitsPartEtag();
                var fileInfo = new FileInfo(_loadFilePath);
                if (!fileInfo.Exists)
                {
                    return false;
                }
                var fileSize = fileInfo.Length;
                // Rounded up so the last part holds the remainder: 25 MB with 10 MB parts gives
                // 2.5, so 3 parts. An empty file gives 0 parts, and the method then returns false.
                _partCount = (int)Math.Ceiling(fileSize * 1d / _partSize);

                // If every part is recorded but the object is not found, nothing is uploaded and
                // the code goes straight to the completion step below.
                if (partETags.Any() && partETags.Count == _partCount)
                {
                    //文件已存在,不再上传
                    if (_ossClient.DoesObjectExist(_bucketName, _ossObjectFullPath))
                    {
                        ClearSuccessPartRecord();
                        return true;
                    }
                }
                else
                {
                    //打开文件流
                    using (var fileStream = File.Open(_loadFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        //跳过已经上传过的分块
                        for (var partNumber = partETags.Count; partNumber < _partCount; partNumber++)
                        {
                            // The cast to long comes before the multiply, so offsets past the int
                            // range do not overflow. With 10 MB parts, index 3 starts at 30 MB.
                            long partBeginPosition = (long)_partSize * partNumber;
                            fileStream.Seek(partBeginPosition, SeekOrigin.Begin);
                            // Only the last part can be shorter. For a 25 MB file, index 2 begins
                            // at 20 MB and sends the remaining 5 MB.
                            long size = _partSize < fileSize - partBeginPosition ? _partSize : fileSize - partBeginPosition;
                            // OSS part numbers start at 1, so the zero-based loop index is shifted
                            // by one.
                            UploadPartRequest uploadPartRequest = new UploadPartRequest(_bucketName, _ossObjectFullPath, _uploadId)
                            {
                                InputStream = fileStream,
                                PartSize = size,
                                PartNumber = partNumber + 1
                            };
                            //上传限速
                            if (CollectErrorUtil.PartTrafficLimit > 0)
                            {
                                // The traffic limit is set only when it is positive; otherwise the
                                // request has no limit.
                                uploadPartRequest.TrafficLimit = CollectErrorUtil.PartTrafficLimit;
                            }
                            UploadPartResult uploadPartResult = _ossClient.UploadPart(uploadPartRequest);
                            partETags.Add(uploadPartResult.PartETag);
                            // The record is written after every part, so a crash loses at most the
                            // part in progress. The write is started here but not awaited.
                            RecordFilePartNumberInfo(partETags);

                            //每块上传间隔
                            await Task.Delay(CollectErrorUtil.PartIntervalTime * 1000);
                        }
                    }
                }

                //上传数据完整,合并整个Object
                if (partETags.Any() && partETags.Count == _partCount)
                {
                    CompleteMultipartUploadRequest completeMultipartUploadRequest = new CompleteMultipartUploadRequest(_bucketName, _ossObjectFullPath, _uploadId);
                    CoreUtil.AddRange(completeMultipartUploadRequest.PartETags, partETags);
                    // Only an OK status counts as success; any other status falls through to
                    // return false and keeps the record for a retry.
                    if (_ossClient.CompleteMultipartUpload(completeMultipartUploadRequest).HttpStatusCode == HttpStatusCode.OK)
                    {
                        ClearSuccessPartRecord();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and returns false. The stored record is left in place, so
                // the next Start resumes with the same upload id.
                LogUtil.WriteError(GetType().Name, nameof(DoMultipartUpload), ex);
            }
            return false;
        }
        #region 环境获取
        /// <summary>
        /// 记录文件分块信息的节点名称
        /// </summary>
        /// <returns></returns>
        private string GetRecordPartNumberXPath()
        {
            // The config path is encoded with XmlConvert.EncodeLocalName so characters not allowed
            // in XML names are escaped, giving each config path its own record element name.
            return string.Format("File_{0}", XmlConvert.EncodeLocalName(_ossConfigPath));
        }
        /// <summary>
        /// 上传任务Id属性名
        /// </summary>
        /// <returns></returns>
        private string GetAttrName()
        {
            return "UploadId";
        }
        #endregion
        #region 获取已经上传到oss的块信息
        /// <summary>
        /// 获取已上传文件信息
        /// </summary>
        /// <returns></returns>
        private List<PartETag> GetExitsPartEtag()
        {
            var model = new List<PartETag>();
            try
            {
                var xElement = _ossConfigUtil.GetXElement(GetRecordPartNumberXPath());
                // No record means no earlier progress, so the upload begins at part 1.
                if (xElement == null) return model;

                //获取历史子块记录(会重复,先剔除重复记录)
                var list = new Dictionary<string, PartETag>();
                // Each child holds one part as JSON. A child is used only if PartNumber, ETag,
                // LastModified and Size can all be read from it.
                foreach (var element in xElement.Elements())
                {
                    var partModel = JsonHelper.JsonDeserialize<object>(element.Value);
                    if (partModel == null) continue;

                    if (CoreUtil.TryGetProperty(partModel, "PartNumber", out int partNumber) && CoreUtil.TryGetProperty(partModel, "ETag", out string ETag) && CoreUtil.TryGetProperty(partModel, "LastModified", out string lastModified) && CoreUtil.TryGetProperty(partModel, "Size", out long sizes))
                    {
                        // Keyed by part number, so a later entry with the same number replaces an
                        // earlier one and each part appears only once.
                        list[partNumber + "_Key"] = new PartETag(partNumber, ETag, lastModified, sizes);
                    }
                }
                return list.Values.ToList();
            }
            catch
            {
                // Any read or parse error gives an empty list, and the upload restarts from part 1
                // under the stored upload id.
                return model;
            }
        }


        #endregion

        #region 记录上传的文件快
        /// <summary>
        /// 记录已经上传到oss的文件块编号
        /// </summary>
        /// <param name="partETags"></param>
        private void RecordFilePartNumberInfo(List<PartETag> partETags)
        {
            Task.Factory.StartNew(() =>
           {
               // The whole record is rebuilt from the full list each time: the upload id attribute
               // plus Part_1 to Part_n in list order.
               var root = new XElement(GetRecordPartNumberXPath());
               root.SetAttributeValue(GetAttrName(), _uploadId);
               for (int i = 0; i < partETags.Count; i++)
               {
                   root.SetElementValue(string.Format("Part_{0}", i + 1), JsonHelper.JsonSerializer(partETags[i]));
               }
               _ossConfigUtil.SetXElement(root);
           });
        }
        #endregion
        #region 成功或停止上传

        /// <summary>
        /// 清除成功记录
        /// </summary>
        public void ClearSuccessPartRecord()
        {
            Task.Factory.StartNew((Action)(() =>
            {
                // The element returned for a null path is treated as the container of all record
                // elements.
                var ossFileInfo = this._ossConfigUtil.GetXElement(null);
                if (ossFileInfo == null) return;

                // The file is deleted and then rebuilt by passing each child except this file's
                // record back to SetXElement, so records of other uploads survive.
                CoreUtil.DeleteFile(this._ossConfigUtil.FilePath, false, false);
                foreach (var element in ossFileInfo.Elements())
                {
                    //保留其他文件的记录
                    if (element.Name.LocalName != GetRecordPartNumberXPath())
                    {
                        this._ossConfigUtil.SetXElement(element);
                    }
                }
            }));
        }

        #endregion
    }
}
