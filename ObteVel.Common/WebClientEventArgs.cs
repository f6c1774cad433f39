using System;

namespace ObteVel.Common
{
    /// <summary>
    /// WebClient 上传进度事件参数
    /// </summary>
    public class UploadEventArgs : EventArgs
    {
        /// <summary>
        /// 要上传的总字节数
        /// </summary>
        public int TotalBytes { get; set; }

        /// <summary>
        /// 已上传的字节数
        /// </summary>
        public int BytesSent { get; set; }
    }

    /// <summary>
    /// WebClient 下载进度事件参数
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        /// <summary>
        /// 总字节数（响应头Content-Length，没有时为0）
        /// </summary>
        public int TotalBytes { get; set; }

        /// <summary>
        /// 已接收的字节数
        /// </summary>
        public int BytesReceived { get; set; }

        /// <summary>
        /// 本次接收的数据
        /// </summary>
        public byte[] ReceivedData { get; set; }
    }
}
