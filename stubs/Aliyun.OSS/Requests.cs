// Stand-in for the Aliyun OSS SDK request/result types (not served): only the members LocalManagement uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Aliyun.OSS
{
    public class GetObjectRequest
    {
        public GetObjectRequest(string bucketName, string key)
        {
            BucketName = bucketName;
            Key = key;
        }

        public string BucketName { get; }
        public string Key { get; }

        public event EventHandler<StreamTransferProgressArgs> StreamTransferProgress;

        internal void OnProgress(StreamTransferProgressArgs e)
        {
            StreamTransferProgress?.Invoke(this, e);
        }
    }

    public class StreamTransferProgressArgs : EventArgs
    {
        public StreamTransferProgressArgs(long incrementTransferred, long transferred, long total)
        {
            IncrementTransferred = incrementTransferred;
            TransferredBytes = transferred;
            TotalBytes = total;
        }

        public long IncrementTransferred { get; }
        public long TransferredBytes { get; }
        public long TotalBytes { get; }
    }

    public abstract class GenericResult
    {
        public HttpStatusCode HttpStatusCode { get; internal set; }
    }

    public class OssObject : GenericResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public Stream Content { get; internal set; }
    }

    public class ListObjectsRequest
    {
        public ListObjectsRequest(string bucketName)
        {
            BucketName = bucketName;
        }

        public string BucketName { get; }
        public string Prefix { get; set; }
        public string Marker { get; set; }
    }

    public class ObjectListing : GenericResult
    {
        public List<OssObjectSummary> ObjectSummaries { get; } = new List<OssObjectSummary>();
        public bool IsTruncated { get; internal set; }
        public string NextMarker { get; internal set; }
    }

    public class OssObjectSummary
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public long Size { get; internal set; }
        public string ETag { get; internal set; }
    }

    public class ObjectMetadata
    {
        public string ContentMd5 { get; set; }
    }

    public class PutObjectResult : GenericResult
    {
        public string ETag { get; internal set; }
    }

    public class InitiateMultipartUploadRequest
    {
        public InitiateMultipartUploadRequest(string bucketName, string key)
        {
            BucketName = bucketName;
            Key = key;
        }

        public string BucketName { get; }
        public string Key { get; }
    }

    public class InitiateMultipartUploadResult : GenericResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public string UploadId { get; internal set; }
    }

    public class UploadPartRequest
    {
        public UploadPartRequest(string bucketName, string key, string uploadId)
        {
            BucketName = bucketName;
            Key = key;
            UploadId = uploadId;
        }

        public string BucketName { get; }
        public string Key { get; }
        public string UploadId { get; }
        public Stream InputStream { get; set; }
        public long? PartSize { get; set; }
        public int? PartNumber { get; set; }
        public int TrafficLimit { get; set; }
    }

    public class UploadPartResult : GenericResult
    {
        public string ETag { get; internal set; }
        public int PartNumber { get; internal set; }
        public PartETag PartETag { get; internal set; }
    }

    public class PartETag
    {
        public PartETag(int partNumber, string eTag, string crc64 = null, long length = 0)
        {
            PartNumber = partNumber;
            ETag = eTag;
            Crc64 = crc64;
            Length = length;
        }

        public int PartNumber { get; set; }
        public string ETag { get; set; }
        public string Crc64 { get; set; }
        public long Length { get; set; }
    }

    public class CompleteMultipartUploadRequest
    {
        public CompleteMultipartUploadRequest(string bucketName, string key, string uploadId)
        {
            BucketName = bucketName;
            Key = key;
            UploadId = uploadId;
        }

        public string BucketName { get; }
        public string Key { get; }
        public string UploadId { get; }
        public IList<PartETag> PartETags { get; } = new List<PartETag>();
    }

    public class CompleteMultipartUploadResult : GenericResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
    }
}
