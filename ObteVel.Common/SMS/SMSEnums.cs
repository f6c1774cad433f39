namespace ObteVel.Common.SMS
{
    /// <summary>
    /// 短信接口类型
    /// </summary>
    public enum SMSApiType
    {
        /// <summary>
        /// 发送单条短信
        /// </summary>
        SendSingleMsg,

        /// <summary>
        /// 发送群发短信
        /// </summary>
        SendMassMsg,

        /// <summary>
        /// 查询余额
        /// </summary>
        QueryBalance
    }

    /// <summary>
    /// HTTP请求方式（名称即HTTP方法名）
    /// </summary>
    public enum RequestMethodType
    {
        /// <summary>
        /// Names are sent as the HTTP method via ToString, so renaming them changes the requests.
        /// </summary>
        POST,
        GET
    }
}
