namespace ObteVel.Common
{
    /// <summary>
    /// 字节序
    /// </summary>
    public enum ByteOrder
    {
        /// <summary>
        /// 大端（高位字节在前）
        /// </summary>
        ByteOrder_BIG_ENDIAN,

        /// <summary>
        /// 小端（低位字节在前）
        /// </summary>
        ByteOrder_LITTLE_ENDIAN
    }
}
