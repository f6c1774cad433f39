/*
 * Fetches and posts over HTTP with HttpWebRequest, returning response bodies as bytes, decoded
 * text or a file on disk. Every public call builds a request in _httpReq, optionally streams a
 * body through _httpPost, and reads the reply through _httpResp, which also decompresses gzip or
 * deflate bodies. A single static CookieContainer is shared by all instances, loaded from the
 * user's Cookies folder by the static constructor and written back only by SaveCookieContainer.
 * Extra request headers are one-shot: they are copied into the next request and then cleared.
 */
using System;
using System.Net;
using System.Net.Cache;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Formatters.Binary;
namespace ObteVel.Common
{
    public class WebClient
    {
        Encoding _encoding = Encoding.Default;
        string _respHtml ;
        WebProxy _proxy =null;
        int _bufSize = 4096;
        /// <summary>
        /// Static, so every WebClient instance sends and receives cookies through the same
        /// container.
        /// </summary>
        static CookieContainer cc = null;

        /// <summary>
        /// Filled by callers through RequestHeaders; _httpReq copies these into the next request
        /// and then empties the collection.
        /// </summary>
        WebHeaderCollection _reqHeader = new WebHeaderCollection();
        WebHeaderCollection _respHeader;

        public event EventHandler<UploadEventArgs> UploadProgressChanged;
        public event EventHandler<DownloadEventArgs> DownloadProgressChanged;


        /// <summary>
        /// Runs once per process before first use, so cc is set before any request is built.
        /// </summary>
        static WebClient()
        {
            LoadCookieContainer();
        }

        public int BufferSize
        {
            get { return _bufSize; }
            set { _bufSize = value; }
        }


        public WebHeaderCollection ResponseHeaders
        {
            get { return _respHeader; }
        }

        public WebHeaderCollection RequestHeaders
        {
            get { return _reqHeader; }
        }

        public WebProxy Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }


        public Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        public string RespHtml
        {
            get { return _respHtml; }
            set { _respHtml = value; }
        }

        /// <summary>
        /// Setting this replaces the shared container for all instances, not just this one.
        /// </summary>
        public CookieContainer CookieContainer
        {
            get { return cc; }
            set { cc = value; }
        }
         

        /// <summary>
        /// Also stores the decoded text in RespHtml, overwriting the previous response.
        /// </summary>
        public string GetHtml(string url)
        {
            HttpWebRequest req = _httpReq(url, "GET");
            _respHtml = _encoding.GetString( _httpResp(req));

            return _respHtml;
        }

        /// <summary>
        /// The whole body is buffered in memory by _httpResp before the file is opened;
        /// FileMode.Create replaces any existing file.
        /// </summary>
        public void DownloadFile(string url, string filename)
        {
            byte[] data;
            FileStream fs = null;
            try
            {
                HttpWebRequest req = _httpReq(url, "GET");
                data = _httpResp(req);
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                fs.Write(data, 0, data.Length);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        public byte[] GetData(string url)
        {
            HttpWebRequest req = _httpReq(url, "GET");
           return  _httpResp(req);
        }



        public string Post(string url, string postData)
        {
            byte[] bs = _encoding.GetBytes (postData);
            return Post(url, bs);
        }

        /// <summary>
        /// ContentLength must be known before _httpPost opens the request stream, because write
        /// buffering is turned off in _httpReq.
        /// </summary>
        public string Post(string url, byte[] postData)
        {
            HttpWebRequest req = _httpReq(url, "POST");
            //回发头
            req.ContentLength = postData.Length;
            req.ContentType = "application/x-www-form-urlencoded";

            req.KeepAlive = true;

            _httpPost(req, postData);
            _respHtml = _encoding.GetString(_httpResp(req));
            return _respHtml;
        }

        /// <summary>
        /// Same as the byte overload, but the content type comes from the form so it can carry the
        /// multipart boundary.
        /// </summary>
        public string Post(string url, MultipartForm multipartForm)
        {
            HttpWebRequest req = _httpReq(url, "POST");
            //回发头
            req.ContentLength = multipartForm.FormData.Length;
            req.ContentType = multipartForm.ContentType ;
            req.KeepAlive = true;

            _httpPost(req, multipartForm.FormData);
            _respHtml = _encoding.GetString(_httpResp(req));
            return _respHtml;
        }

        /// <summary>
        /// Reads the full response into memory in _bufSize chunks, raising DownloadProgressChanged
        /// after each chunk, then returns the body decoded from gzip or deflate when
        /// Content-Encoding says so.
        /// </summary>
        byte[] _httpResp(HttpWebRequest req)
        {
            HttpWebResponse resp;
            Stream  resStream;

            DownloadEventArgs evtArgs;
            MemoryStream ms;
            MemoryStream outMs;

            resp = (HttpWebResponse)req.GetResponse();
            resStream = resp.GetResponseStream();

            //读取headers
            _respHeader = resp.Headers;

            evtArgs = new DownloadEventArgs();
            // Content-Length can be absent, for example with chunked replies; TotalBytes then
            // keeps its default.
            if (_respHeader[HttpResponseHeader.ContentLength] != null)
            {
                evtArgs.TotalBytes = Convert.ToInt32(_respHeader[HttpResponseHeader.ContentLength]);
            }
            ms = new MemoryStream();

            // 读取
            int readLen;
            byte[] buf = new byte[_bufSize];
            while ((readLen = resStream.Read(buf, 0, buf.Length)) > 0)
            {
                ms.Write(buf, 0, readLen);
                // One args object is reused for the whole download: BytesReceived accumulates,
                // while ReceivedData holds only the latest chunk's copy.
                if (DownloadProgressChanged == null) continue;
                evtArgs.BytesReceived += readLen;
                evtArgs.ReceivedData = new byte[readLen];
                Array.Copy(buf, evtArgs.ReceivedData, readLen);
                DownloadProgressChanged(this, evtArgs);// 在这里抛出事件
            }
            resStream.Close();

            //check  ContentEncoding can be null
            if (ResponseHeaders[HttpResponseHeader.ContentEncoding] == null)
            {
                return ms.ToArray();
            }

            // The compressed bytes were collected in ms, so it is rewound to the start before a
            // decompressing stream reads from it.
            outMs = new MemoryStream();
            buf = new byte[100];
            ms.Position = 0;
            //  zip, gzip
            switch (ResponseHeaders[HttpResponseHeader.ContentEncoding].ToLower())
            {
                // Matched after ToLower, so "GZIP" and "gzip" both take this branch.
                case "gzip":
                    System.IO.Compression.GZipStream gzs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
                    while ((readLen = gzs.Read(buf, 0, buf.Length)) > 0)
                    {
                        outMs.Write(buf, 0, readLen);
                    }
                    return outMs.ToArray();

                case "deflate":
                    System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress);
                    while ((readLen = ds.Read(buf, 0, buf.Length)) > 0)
                    {
                        outMs.Write(buf, 0, readLen);
                    }
                    return outMs.ToArray();

                // Any other encoding name is returned undecoded.
                default:
                    return ms.ToArray();
            }
        }


        /// <summary>
        /// Writes data in chunks of at most _bufSize bytes; with 4096 and 10000 bytes it writes
        /// 4096, 4096, then 1808, reporting BytesSent as 4096, 8192 and 10000.
        /// </summary>
        void _httpPost(HttpWebRequest req, byte[] data)
        {
            int sizePost, remainLength, bufLen;
            Stream ros;
            UploadEventArgs evtArgs;

            sizePost = 0;
            bufLen = _bufSize;
            ros = req.GetRequestStream();
            evtArgs = new UploadEventArgs();
            evtArgs.TotalBytes = data.Length;
            while ((remainLength = data.Length - sizePost) > 0)
            {
                // Shrinks only the last chunk so the write never runs past the end of data.
                if (bufLen > remainLength) bufLen = remainLength;
                ros.Write(data, sizePost, bufLen);
                sizePost += bufLen;
                if (UploadProgressChanged != null)
                {
                    evtArgs.BytesSent = sizePost;
                    UploadProgressChanged(this, evtArgs);
                }
            }
            ros.Close();
        }

        HttpWebRequest _httpReq(string url, string method)
        {
            Uri uri;
            HttpRequestCachePolicy policy;
            HttpWebRequest req;

            uri = new Uri(url);
            // The callback is process-wide on ServicePointManager and accepts a certificate only
            // when there are no SSL policy errors.
            if (uri.Scheme == "https")
            {
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(
                delegate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors){ return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; });
            }
            // Also process-wide: every later HttpWebRequest revalidates cached entries with the
            // server.
            policy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Revalidate);
            HttpWebRequest.DefaultCachePolicy = policy;

            req = (HttpWebRequest)WebRequest.Create(uri);
            // Redirects are not followed, so the 3xx response itself reaches _httpResp.
            req.AllowAutoRedirect = false;
            // With buffering off the body goes straight to the network, which is why the Post
            // overloads set ContentLength first.
            req.AllowWriteStreamBuffering = false;
            req.Method = method;
            if (_proxy != null) req.Proxy = _proxy;
            req.CookieContainer = cc;
            // Caller headers are added before the collection is cleared, so each set applies to
            // exactly one request.
            foreach (string key in _reqHeader.Keys)
            {
                req.Headers.Add(key, _reqHeader[key]);
            }
            _reqHeader.Clear();
            return req;
        }

        /// <summary>
        /// Overwrites the cookie file with a binary-serialized copy of the shared container.
        /// </summary>
        static void SaveCookieContainer()
        {
            string cookiesPath = Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + @"\WebClient.Cookies";
            FileStream fs=null;

            try
            {
                fs = new FileStream(cookiesPath, FileMode.Create);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, cc);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Uses the same path as SaveCookieContainer; with no file present it starts from an empty
        /// container.
        /// </summary>
        static void LoadCookieContainer()
        {
            string cookiesPath = Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + @"\WebClient.Cookies";

            if (!File.Exists(cookiesPath))
            {
                cc = new CookieContainer();
                return;
            }

            FileStream fs = null;
            try
            {
                fs = new FileStream(cookiesPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter bf = new BinaryFormatter();
                cc = (CookieContainer)bf.Deserialize(fs);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

    }
    
}
