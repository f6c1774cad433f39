/*
 * Each Msg property returns a fixed Chinese literal, so these texts are the same for every request
 * culture and change only in code.
 */
namespace Resources
{
    /// <summary>
    /// 提示信息（代替 App_GlobalResources/Msg.resx 生成的类）
    /// </summary>
    public static class Msg
    {
        /// <summary>客服限额填写错误</summary>
        public static string QPMsg_ProxyAddR11
        {
            get { return "限额填写错误！"; }
        }

        /// <summary>客服账号已存在</summary>
        public static string QPMsg_ExistAccount
        {
            get { return "客服账号已存在！"; }
        }

        /// <summary>客服添加成功</summary>
        public static string QPMsg_OperBasicSuccess
        {
            get { return "客服添加成功！"; }
        }
    }
}
