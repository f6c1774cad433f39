namespace ObteVel.Common
{
    /// <summary>
    /// 替身：隐藏的字符串资源表的替身，不还原任何隐藏的字符串，无论编号为何都返回同一个固定的占位串
    /// </summary>
    public class StringResources
    {
        /// <summary>
        /// 按编号取字符串（替身：总是返回固定的占位串）
        /// </summary>
        /// <param name="id">字符串编号</param>
        /// <returns>固定的占位串</returns>
        public static string OZJBWsd7v(int id)
        {
            // The id is ignored, and every call returns the same fixed string.
            return "HIDDEN_STRING";
        }
    }
}
