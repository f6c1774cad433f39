namespace ObteVel.Common.BaseConfig
{
    /// <summary>
    /// 命名空间 ObteVel.Common.BaseConfig 的占位类型。
    /// 页面（ObteVel.ProxyWeb/MSysRoot 下 main.Master、Index、Members、MemberAdd、MarqueeManager）只引用了该命名空间，
    /// 没有使用其中的任何类型；有此类型 using 指令才能编译。
    /// </summary>
    internal static class BaseConfigNamespace
    {
    }
}
