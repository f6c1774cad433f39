namespace ObteVel.Common
{
    /// <summary>
    /// multipart/form-data 表单（供 WebClient.Post 提交）
    /// </summary>
    public class MultipartForm
    {
        /// <summary>
        /// 已编码好的表单数据（请求正文）
        /// </summary>
        public byte[] FormData { get; set; }

        /// <summary>
        /// 请求的Content-Type，如 multipart/form-data; boundary=...
        /// </summary>
        public string ContentType { get; set; }
    }
}
