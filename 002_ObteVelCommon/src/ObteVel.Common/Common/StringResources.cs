using System;

namespace ObteVel.Common
{
    /// <summary>
    /// 字符串资源表（按编号取字符串）
    /// </summary>
    public class StringResources
    {
        /// <summary>
        /// 按编号取字符串
        /// </summary>
        /// <param name="id">字符串编号</param>
        /// <returns>对应的字符串</returns>
        public static string OZJBWsd7v(int id)
        {
            switch (id)
            {
                case 468:
                    return "ModelCache";             // appSettings的key：实体缓存分钟数（BLL ScoreChangeRecord.GetModelByCache）
                case 568:
                    return "ScoreChangeRecordModel-"; // 缓存Key前缀（BLL ScoreChangeRecord.GetModelByCache）
                case 618:
                    return "SystemStatusInfoModel-";  // 缓存Key前缀（BLL Game.GetModelByCache）
                case 666:
                    return "ChangeScale";             // SystemStatusInfo.StatusName：金币兑换比例（BLL Game.GetCurrencyExchangeRateConfig）
                case 692:
                    return "OrderStatus";             // 订单状态列名（BLL OnLinePayOrder.HandleRechargeSuccess）
                case 718:
                    return "0";                       // 订单状态：0 未到账（BLL OnLinePayOrder.HandleRechargeSuccess）
                default:
                    throw new ArgumentOutOfRangeException("id", id, "Unknown string resource.");
            }
        }
    }
}
