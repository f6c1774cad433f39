/*
 * Vx0HMUHMvB returns one fixed string whatever id it is given.
 */
namespace FDcD2OY4SH0yZ2FUhh
{
    /// <summary>
    /// 替身：混淆器隐藏的字符串表的替身，不还原任何隐藏的字符串，无论编号为何都返回同一个固定的占位串
    /// </summary>
    internal static class h3q306BbD5SIB2AiEl
    {
        internal static string Vx0HMUHMvB(int id)
        {
            return "HIDDEN_STRING";
        }
    }
}
