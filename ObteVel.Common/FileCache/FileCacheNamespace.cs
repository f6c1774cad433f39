namespace ObteVel.Common.FileCache
{
    /// <summary>
    /// 命名空间 ObteVel.Common.FileCache 的占位类型。
    /// ObteVel.QPProxyWeb 的 FileCacheExpire.cs 只引用了该命名空间，没有使用其中的任何类型；
    /// 有此类型 using 指令才能编译。
    /// </summary>
    internal static class FileCacheNamespace
    {
    }
}
