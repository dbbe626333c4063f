// Stand-in for the Aliyun OSS SDK client (not served): the object calls LocalManagement makes, sent as plain
// OSS REST requests signed with the access key (header signature, HMAC-SHA1). An endpoint that is an IP
// address or localhost is addressed path-style (/bucket/key), others as bucket.endpoint.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Aliyun.OSS.Common;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly Uri _endpoint;
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;
        private readonly string _securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
            : this(endpoint, accessKeyId, accessKeySecret, null)
        {
        }

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            if (!endpoint.Contains("://"))
                endpoint = "http://" + endpoint;
            _endpoint = new Uri(endpoint);
            _accessKeyId = accessKeyId;
            _accessKeySecret = accessKeySecret;
            _securityToken = securityToken;
        }

        public OssObject GetObject(GetObjectRequest request)
        {
            var response = Send("GET", request.BucketName, request.Key, null, null, null, null);
            var length = response.ContentLength;
            var source = response.GetResponseStream();
            var content = new MemoryStream();
            var buffer = new byte[81920];
            long transferred = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                content.Write(buffer, 0, read);
                transferred += read;
                request.OnProgress(new StreamTransferProgressArgs(read, transferred, length));
            }
            response.Close();
            content.Position = 0;
            return new OssObject { BucketName = request.BucketName, Key = request.Key, Content = content, HttpStatusCode = response.StatusCode };
        }

        public ObjectListing ListObjects(ListObjectsRequest request)
        {
            // One page per call, as the SDK gives it: while IsTruncated, the caller sends NextMarker back as Marker.
            var listing = new ObjectListing();
            var query = "prefix=" + Uri.EscapeDataString(request.Prefix ?? "") + (string.IsNullOrEmpty(request.Marker) ? "" : "&marker=" + Uri.EscapeDataString(request.Marker));
            XDocument doc;
            using (var response = Send("GET", request.BucketName, "", query, null, null, null))
                doc = XDocument.Load(response.GetResponseStream());
            var root = doc.Root;
            XNamespace ns = root.Name.Namespace;
            foreach (var item in root.Elements(ns + "Contents"))
            {
                listing.ObjectSummaries.Add(new OssObjectSummary
                {
                    BucketName = request.BucketName,
                    Key = (string)item.Element(ns + "Key"),
                    Size = (long?)item.Element(ns + "Size") ?? 0,
                    ETag = (string)item.Element(ns + "ETag"),
                });
            }
            listing.IsTruncated = (string)root.Element(ns + "IsTruncated") == "true";
            listing.NextMarker = (string)root.Element(ns + "NextMarker");
            return listing;
        }

        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata)
        {
            var data = File.ReadAllBytes(fileToUpload);
            using (var response = Send("PUT", bucketName, key, null, data, metadata?.ContentMd5, null))
                return new PutObjectResult { ETag = response.Headers["ETag"], HttpStatusCode = response.StatusCode };
        }

        public bool DoesObjectExist(string bucketName, string key)
        {
            try
            {
                using (Send("HEAD", bucketName, key, null, null, null, null))
                    return true;
            }
            catch (OssException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
        }

        public InitiateMultipartUploadResult InitiateMultipartUpload(InitiateMultipartUploadRequest request)
        {
            using (var response = Send("POST", request.BucketName, request.Key, "uploads", new byte[0], null, null))
            {
                var root = XDocument.Load(response.GetResponseStream()).Root;
                return new InitiateMultipartUploadResult
                {
                    BucketName = request.BucketName,
                    Key = request.Key,
                    UploadId = (string)root.Element(root.Name.Namespace + "UploadId"),
                    HttpStatusCode = response.StatusCode,
                };
            }
        }

        public UploadPartResult UploadPart(UploadPartRequest request)
        {
            var size = (int)(request.PartSize ?? request.InputStream.Length - request.InputStream.Position);
            var data = new byte[size];
            int offset = 0, read;
            while (offset < size && (read = request.InputStream.Read(data, offset, size - offset)) > 0)
                offset += read;
            if (offset < size)
                Array.Resize(ref data, offset);
            var query = "partNumber=" + request.PartNumber + "&uploadId=" + Uri.EscapeDataString(request.UploadId);
            var headers = new Dictionary<string, string>();
            if (request.TrafficLimit > 0)
                headers["x-oss-traffic-limit"] = request.TrafficLimit.ToString(CultureInfo.InvariantCulture);
            using (var response = Send("PUT", request.BucketName, request.Key, query, data, null, headers))
            {
                var etag = response.Headers["ETag"];
                return new UploadPartResult
                {
                    ETag = etag,
                    PartNumber = request.PartNumber ?? 0,
                    PartETag = new PartETag(request.PartNumber ?? 0, etag, response.Headers["Last-Modified"], data.Length),
                    HttpStatusCode = response.StatusCode,
                };
            }
        }

        public CompleteMultipartUploadResult CompleteMultipartUpload(CompleteMultipartUploadRequest request)
        {
            var body = new XElement("CompleteMultipartUpload",
                request.PartETags.OrderBy(p => p.PartNumber).Select(p =>
                    new XElement("Part", new XElement("PartNumber", p.PartNumber), new XElement("ETag", p.ETag))));
            var data = Encoding.UTF8.GetBytes(body.ToString(SaveOptions.DisableFormatting));
            using (var response = Send("POST", request.BucketName, request.Key, "uploadId=" + Uri.EscapeDataString(request.UploadId), data, null, null))
                return new CompleteMultipartUploadResult { BucketName = request.BucketName, Key = request.Key, HttpStatusCode = response.StatusCode };
        }

        private bool IsPathStyle()
        {
            return _endpoint.HostNameType == UriHostNameType.IPv4 || _endpoint.HostNameType == UriHostNameType.IPv6 || _endpoint.IsLoopback;
        }

        private HttpWebResponse Send(string method, string bucket, string key, string query, byte[] body, string contentMd5, Dictionary<string, string> extraHeaders)
        {
            var escapedKey = string.Join("/", (key ?? "").Split('/').Select(Uri.EscapeDataString));
            var url = IsPathStyle()
                ? $"{_endpoint.Scheme}://{_endpoint.Authority}/{bucket}/{escapedKey}"
                : $"{_endpoint.Scheme}://{bucket}.{_endpoint.Authority}/{escapedKey}";
            if (!string.IsNullOrEmpty(query))
                url += "?" + query;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            var date = DateTime.UtcNow.ToString("r", CultureInfo.InvariantCulture);
            request.Date = DateTime.UtcNow;
            var ossHeaders = new SortedDictionary<string, string>(StringComparer.Ordinal);
            if (!string.IsNullOrEmpty(_securityToken))
                ossHeaders["x-oss-security-token"] = _securityToken;
            if (extraHeaders != null)
                foreach (var h in extraHeaders)
                    ossHeaders[h.Key] = h.Value;
            foreach (var h in ossHeaders)
                request.Headers[h.Key] = h.Value;
            var contentType = body != null && body.Length > 0 ? "application/octet-stream" : "";
            if (contentType != "")
                request.ContentType = contentType;
            if (!string.IsNullOrEmpty(contentMd5))
                request.Headers["Content-MD5"] = contentMd5;

            // Canonical resource: /bucket/key plus the sub-resources that take part in the signature.
            var resource = "/" + bucket + "/" + (key ?? "");
            if (!string.IsNullOrEmpty(query))
            {
                var signed = query.Split('&').Where(q =>
                {
                    var name = q.Split('=')[0];
                    return name == "uploads" || name == "uploadId" || name == "partNumber";
                }).OrderBy(q => q, StringComparer.Ordinal).Select(Uri.UnescapeDataString).ToArray();
                if (signed.Length > 0)
                    resource += "?" + string.Join("&", signed);
            }
            var toSign = method + "\n" + (contentMd5 ?? "") + "\n" + contentType + "\n" + request.Date.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture) + "\n"
                + string.Concat(ossHeaders.Select(h => h.Key + ":" + h.Value + "\n")) + resource;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(_accessKeySecret ?? "")))
            {
                var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign)));
                request.Headers["Authorization"] = "OSS " + _accessKeyId + ":" + signature;
            }

            if (body != null)
            {
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse error)
            {
                string message;
                using (var reader = new StreamReader(error.GetResponseStream()))
                    message = reader.ReadToEnd();
                throw new OssException(message, error.StatusCode, ex);
            }
        }
    }
}
