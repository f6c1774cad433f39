using System;

namespace FDcD2OY4SH0yZ2FUhh
{
    /// <summary>
    /// 混淆器留下的字符串表：按编号返回各调用处所需的字符串（取自同一页面未混淆的版本）
    /// </summary>
    internal static class h3q306BbD5SIB2AiEl
    {
        internal static string Vx0HMUHMvB(int id)
        {
            switch (id)
            {
                case 550: return "0";                       // 订单状态：待处理
                case 556: return "1";                       // 订单状态：完成
                case 2660: return "-1";                     // 订单状态：取消订单
                case 2762: return "待处理";
                case 2772: return "完成";
                case 4598: return "op";                     // 查询键：上分/下分
                case 4606: return "/SysRoot/Index.aspx";    // 参数错误时跳转
                case 4662: return "rblOrderStatus";         // 查询键：订单状态
                case 4694: return "取消订单";
                case 4706: return "(";
                case 4712: return ")";
                case 4718: return "proxyId";                // 查询键：代理ID
                default: throw new ArgumentOutOfRangeException("id");
            }
        }
    }
}
