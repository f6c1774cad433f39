namespace ObteVel.Model.Enum
{
    /// <summary>
    /// 用户类型，用于 AuthenticationAttribute.UserType（0-后台操作员，1-代理）
    /// </summary>
    public enum UserType
    {
        Proxy = 1,
    }

    /// <summary>
    /// 代理级别，用于 AuthenticationAttribute.ProxyLevel
    /// </summary>
    public enum ProxyLevel
    {
        /// <summary>一级代理</summary>
        LevelOne = 1,

        /// <summary>一级代理（同 LevelOne）</summary>
        FirstLevel = 1,
    }

    /// <summary>
    /// 上下分操作，对应 ScoreChangeRecord.Operate 和页面的 TransMemberScore/TransProxyScore 参数
    /// </summary>
    public enum OperateType
    {
        /// <summary>上分</summary>
        Up = 0,

        /// <summary>下分</summary>
        Down = 1,

        /// <summary>在线下分</summary>
        OnLineDown = 2,
    }

    /// <summary>
    /// 上下分统计对象，对应 ScoreChangeRecord.Type
    /// </summary>
    public enum TotalScoreType
    {
        /// <summary>代理对代理上下分</summary>
        ProxyUserControl = 1,
    }

    /// <summary>
    /// 分页存储过程的 doCount 参数
    /// </summary>
    public enum SPSearchType
    {
        /// <summary>取记录</summary>
        Record = 0,

        /// <summary>取总数</summary>
        Count = 1,
    }

    /// <summary>
    /// ProxyInfo.GetOperatorScoreList 的 searType 参数：操作对象是会员还是代理
    /// </summary>
    public enum BelongToType
    {
        Member = 0,

        Agent = 1,
    }

    /// <summary>
    /// Members.TransMemberScore（会员上下分）的返回值
    /// </summary>
    public enum BankOperateResult
    {
        /// <summary>银行密码（密钥）错误</summary>
        BankPasswordError = 1,

        /// <summary>账户余额不足</summary>
        AccountScoreNotEnough = 2,

        /// <summary>上分时账户、下分时会员的金币不足</summary>
        MemberScoreNotEnough = 3,

        /// <summary>成功</summary>
        Success = 4,
    }
}
