/*
 * Wraps one DAL.ProxyInfo instance to give a single entry point for proxy accounts, login, score
 * transfers, bonuses, statistics, levels, marquee messages and authorization switches. Nearly
 * every method hands its arguments to the DAL method of the same name and returns the result
 * unchanged, so return codes and DataSet layouts are set there. Only GetProxyAccount,
 * GetModelByCache and DataTableToList add logic: a null-safe field read, a lookup through
 * DataCache keyed by proxy ID, and row-by-row conversion that drops null models. Update is the one
 * wrapper that changes argument order.
 */
using System;
using System.Collections.Generic;
using ObteVel.Common;
using ObteVel.Model;
using System.Data;
namespace ObteVel.BLL
{
    public class ProxyInfo
    {
        /// <summary>
        /// Instance field, so each BLL.ProxyInfo holds its own DAL object, unlike the static dal
        /// shared by BLL.Operator.
        /// </summary>
        readonly ObteVel.DAL.ProxyInfo dal = new ObteVel.DAL.ProxyInfo();
        /// <summary>
        /// 得到最大ID
        /// </summary>
        public int GetMaxId()
        {
            // The value comes straight from the DAL; this layer neither caches it nor reserves it.
            return dal.GetMaxId();
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ProxyID)
        {
            // Checks by numeric ID; Exists(string) further down checks by account name instead.
            return dal.Exists(ProxyID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(string username, string password, string realName, string phone, string qq, int AssignProportion, int initDeposit, int belongsAgent, string ip, int authority = 0, int profitProportion = 0)
        {
            // Parameters are forwarded in the same order, with authority and profitProportion
            // defaulting to 0 when omitted. The int result is the DAL's code, returned unchanged.
            return dal.Add(username, password, realName, phone, qq, AssignProportion, initDeposit, belongsAgent,  ip, authority, profitProportion);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(int ProxyId, string password, string realName, string phone, string qq, int assignProportion, string ip, string handlerUserAccount, int authority = 0, string bankPassword = null, int profitProportion = 0)
        {
            // The DAL expects authority before handlerUserAccount, the reverse of this method's
            // parameter order, so this call swaps them. Any change to either signature must keep
            // that mapping. bankPassword defaults to null and profitProportion to 0.
            return dal.Update(ProxyId, password, realName, phone, qq, assignProportion,  ip, authority, handlerUserAccount, bankPassword, profitProportion);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int ProxyID)
        {
            // The bool is the DAL's outcome; this layer makes no existence check before deleting.
            return dal.Delete(ProxyID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.ProxyInfo GetModel(int ProxyID)
        {
            // Goes to the DAL on every call; GetModelByCache below is the cached form of the same
            // lookup.
            return dal.GetModel(ProxyID);
        }
        /// <summary>
        /// 得到一个账号实体
        /// </summary>
        public string GetProxyAccount(int ProxyID)
        {
            // The null-conditional read returns null instead of throwing when the DAL finds no
            // proxy for this ID.
            return dal.GetModel(ProxyID)?.account;
        }
        /// <summary>
        /// 得到一个对象实体，从缓存中
        /// </summary>
        public Model.ProxyInfo GetModelByCache(int ProxyID)
        {
            // The key joins a fixed prefix and the ID, e.g. ProxyID 42 gives "proxyinfoModel-42",
            // so each proxy has its own cache entry.
            string CacheKey = "proxyinfoModel-" + ProxyID;
            object objModel = DataCache.GetCache(CacheKey);
            // A miss falls through to the DAL. A hit returns the cached object, which can lag the
            // database by up to ModelCache minutes.
            if (objModel == null)
            {
                try
                {
                    objModel = dal.GetModel(ProxyID);
                    // The ModelCache setting is the entry lifetime in minutes: with 30, the entry
                    // expires 30 minutes after it is stored. TimeSpan.Zero is passed as the
                    // sliding expiration.
                    int ModelCache = ConfigHelper.GetConfigInt("ModelCache");
                    // A null result is not cached, so an unknown ID reaches the DAL on every call.
                    if (objModel != null)
                    {
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (Model.ProxyInfo)objModel;
        }
        /// <summary>
        ///列表
        /// </summary>
        /// <returns></returns>
        public List<Model.ProxyInfo> DataTableToList(DataTable dt)
        {
            // Returns an empty list, never null, for a table without rows, unlike
            // BLL.PayOrder.DataTableToList. dt must not be null, because dt.Rows is read without a
            // check.
            List<Model.ProxyInfo> modelList = new List<Model.ProxyInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.ProxyInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = dal.DataRowToModel(dt.Rows[n]);
                    // Rows for which the DAL returns null are skipped, so e.g. 5 rows with one
                    // null model give a list of 4.
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
			}
		/// <summary>
		/// 发放代理商奖励明细
		/// </summary>
		/// <param name="belongsAgent">上级代理id</param>
		/// <param name="proxyId">指定下级代理</param>
		/// <param name="startTime">起始时间</param>
		/// <param name="EndTime">结束时间</param>
		/// <param name="isSummary">是否显示汇总信息</param>
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		/// <param name="doCount">是否统计个数</param>
		/// <param name="orderByStr">需要排序的字符串</param>
		/// <returns></returns>
		public DataSet GetSendBonusDetail(int belongsAgent, int? proxyId, DateTime? startTime, DateTime? EndTime, bool isSummary, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
		{
			// proxyId is nullable and forwarded as is. doCount defaults to 0 and orderByStr to
			// null, like the other paged queries here.
			return dal.GetSendBonusDetail(belongsAgent, proxyId, startTime, EndTime, isSummary,  startIndex, endIndex, doCount, orderByStr);
		}

        /// <summary>
        /// 执行自动发奖(夜间定时器)
        /// </summary>
        public void ExecPlan(int execType = 0)
        { 
            // Returns nothing, so the caller gets no success or failure signal from this layer.
            // execType defaults to 0.
            dal.ExecPlan(execType);
        }
        /// <summary>
        /// 代理商信息统计
        /// </summary>
        public DataSet GetProxyStat(int proxyId, string lowerProxyAccount, int lowerProxyId, short nullity, int parentProxyId = -1, string parentAccount = null)
        {
            // parentProxyId defaults to -1 and parentAccount to null, the same defaults
            // GetProxyList uses.
            return dal.GetProxyStat(proxyId, lowerProxyAccount, lowerProxyId, nullity, parentProxyId, parentAccount);
        }
        #region 包厢与房间关系维护 end
        /// <summary>
        /// 获取包厢[代理]与房间关系列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetGameRoomControl(int? serverID = null)
        {
            // serverID defaults to null and is forwarded unchanged.
            return dal.GetGameRoomControl(serverID);
        }
        #endregion
        /// <summary>
        /// 代理商信息登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">用户密码</param>
        /// <param name="ip"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Model.ProxyInfo ProxyLogin(string username, string password, string ip, out int result)
        {
            // result is assigned by the DAL call; this wrapper never reads or alters it.
            return dal.ProxyLogin(username, password, ip, out result);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.ProxyInfo GetModel(string username, string password)
        {
            // Looks up by account name and password together; the one-argument overload below uses
            // the name alone.
            return dal.GetModel(username, password);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.ProxyInfo GetModel(string username)
        {
            return dal.GetModel(username);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string username)
        {
            // Checks by account name, whereas Exists(int) above checks by ID.
            return dal.Exists(username);
        }

        /// <summary>
        /// 转账
        /// </summary>
        public int TransProxyScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            // Sender, Receiver, Amount, IP and handlerUserAccount reach the DAL in this order, and
            // its int status code is returned unchanged.
            return dal.TransProxyScore(Sender, Receiver, Amount, IP, handlerUserAccount);
        }

        /// <summary>
        /// 获取代理列表
        /// </summary>
        /// <param name="proxyID"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <param name="doCount"></param>
        /// <param name="orderByStr"></param>
        /// <param name="nullity">0:开放代理,1:冻结代理</param>
        /// <param name="parentProxyId"></param>
        /// <param name="parentAccount"></param>
        /// <returns>返回DataSet,0:代理列表,1:查找代理的统计信息,2:查找代理下所有二级代理的信息,3:代理下成员的总计</returns>
        public DataSet GetProxyList(int proxyID, string subProxyName, int subProxyID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null, short nullity = -1, int parentProxyId = -1, string parentAccount = null)
        {
            // nullity defaults to -1, outside the 0 and 1 values listed above, and parentProxyId
            // also defaults to -1. These defaults are forwarded like any other value.
            return dal.GetProxyList(proxyID, subProxyName, subProxyID, startIndex, endIndex, doCount, orderByStr, nullity, parentProxyId, parentAccount);
        }

        /// <summary>
        /// 代理分红
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="receiver">0，表示领取分给个人的分红，1，表示发放分红给下级</param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public int SendBonus(int sender, int receiver, string ip)
        {
            // Both IDs and ip go to the DAL in order; the int result is not interpreted here.
            return dal.SendBonus(sender, receiver, ip);
        }

        /// <summary>
        /// 代理商冻结
        /// </summary>
        /// <param name="proxyId">代理商ID</param>
        /// <param name="subProxyId">下级代理商ID</param>
        /// <param name="operate">操作.1是冻结.0是解冻</param>
        /// <param name="ip"></param>
        /// <returns>成功返回1.异常返回 -1:参数错. -2:冻结失败. </returns>
        public int FreezeProxy(int proxyId, int subProxyId, int operate, string ip)
        {
            // Takes both the operating proxy and the lower proxy, plus ip. SetProxyFreezeState
            // further down takes only one proxy ID.
            return dal.FreezeProxy(proxyId, subProxyId, operate, ip);
        }

        /// <summary>
        /// 代理统计
        /// </summary>
        /// <param name="ProxyId"></param>
        /// <param name="modelType">0 本代理统计，1 下级代理统计</param>
        /// <returns></returns>
        public DataSet GetProxyStatics(int ProxyId, int modelType = 0)
        {
            // modelType defaults to 0 when omitted.
            return dal.GetProxyStatics(ProxyId, modelType);
        }

        /// <summary>
        /// 审核银行卡支付工单(SP_CHARGING_CARD_SAVE_ORDER)
        /// </summary>
        /// <param name="OperatorId">审核人ID</param>
        /// <param name="OrderId">订单号</param>
        /// <param name="OrderStatus">订单状态</param>
        /// <param name="CancelRemark">备注</param>
        /// <param name="IP">IP</param>
        /// <param name="handlerUserAccount">处理者账号</param>
        /// <param name="OperatorType">操作者类型（0：会员，1：代理商，2：后台管理员）</param>
        public int DealWithPayOrder(int OperatorId, int OrderId, int OrderStatus, string CancelRemark, string IP, string handlerUserAccount, short OperatorType = 1)
        {
            // OrderId is an int here, although BLL.PayOrder.GetModel takes a long order ID.
            // OperatorType defaults to 1 when omitted.
            return dal.DealWithPayOrder(OperatorId, OrderId, OrderStatus, CancelRemark, IP, handlerUserAccount, OperatorType);
        }

        /// <summary>
        /// 代理活动统计
        /// </summary>
        /// <param name="proxyId"></param>
        /// <returns></returns>
        public List<Model.ScoreChangeRecord> GetTotalScoreByOperate(int proxyId)
        {
            // Returns a typed list built by the DAL, unlike the DataSet results of most other
            // queries here.
            return dal.GetTotalScoreByOperate(proxyId);
        }

        /// <summary>
        /// 获取代理下的用户分数列表
        /// </summary>
        /// <param name="proxyId">代理商ID</param>
        /// <param name="operate">操作类型　1加分 .0扣分</param>
        /// <param name="startIndex">页索引</param>
        /// <param name="endIndex">页数</param>
        /// <param name="doCount">是否返回总数 0：查询 1：总数</param>
        /// <param name="searType">查询类型0：下级操作，1：直接操作</param>
        /// <param name="orderByStr"></param>
        /// <returns>Reader Or Result</returns>
        public DataSet GetOperatorScoreList(int proxyId, bool operate, int startIndex, int endIndex, short doCount = 0, short searType = 0, string orderByStr = null)
        {
            // doCount and searType default to 0 and orderByStr to null. operate is a bool and
            // reaches the DAL unchanged.
            return dal.GetOperatorScoreList(proxyId, operate, startIndex, endIndex, doCount, searType, orderByStr);
        }

        #region 代理级别

        /// <summary>
        /// 获取代理级别列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetProxyLevel()
        {
            // The DataSet layout is whatever the DAL returns; nothing is cached here.
            return dal.GetProxyLevel();
        }

        /// <summary>
        /// 获取系统最高代理级别
        /// </summary>
        /// <returns></returns>
        public int GetMaxProxyLevel()
        {
            // Read from the DAL on every call, with no caching between calls.
            return dal.GetMaxProxyLevel();
        }

        /// <summary>
        /// 根据Id获取代理级别
        /// </summary>
        /// <returns></returns>
        public string GetProxyLevelNameById(int levelId)
        {
            // Takes a level ID and returns the name string straight from the DAL.
            return dal.GetProxyLevelNameById(levelId);
        }

        /// <summary>
        /// 添加代理级别
        /// </summary>
        /// <returns></returns>
        public bool AddProxyLevel(int proxyId)
        {
            // Takes a proxy ID rather than a level name; the bool is the DAL's outcome.
            return dal.AddProxyLevel(proxyId);
        }

        /// <summary>
        /// 修改代理级别
        /// </summary>
        /// <returns></returns>
        public bool UpdateProxyLevel(int userid, int id, string levelName)
        {
            // userid is forwarded together with the level id and new name, as DeleteProxyLevel
            // below forwards userid and id.
            return dal.UpdateProxyLevel(userid, id, levelName);
        }

        /// <summary>
        /// 删除代理级别
        /// </summary>
        /// <returns></returns>
        public bool DeleteProxyLevel(int userid, int id)
        {
            return dal.DeleteProxyLevel(userid, id);
        }

        #endregion

        #region 代理商会员统计数据
        /// <summary>
        /// 代理发现自己和下级成员变化记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetProxyProfitList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            // doCount is an int here, unlike the short doCount of the paged queries above, and
            // defaults to 0.
            return dal.GetProxyProfitList(proxyId, startDate, endDate, searchProxyId, proxyAccount, handleType, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 代理发现自己和下级会员输赢统计数据
        /// </summary>
        /// <returns></returns>
        public DataSet GetMemberWinLostScoreList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, int searchType = -1, string orderByStr = null)
        {
            // searchType defaults to -1 and comes before orderByStr both in this signature and in
            // the DAL call.
            return dal.GetMemberWinLostScoreList(proxyId, startDate, endDate, searchProxyId, proxyAccount, handleType, startIndex, endIndex, doCount, searchType, orderByStr);
        }

        /// <summary>
        /// 获取操作类型列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetOperateTypeList()
        {
            // Takes no filter and returns the DAL's DataSet as is.
            return dal.GetOperateTypeList();
        }

        #endregion

        #region 代理后台管理员发送广告

        /// <summary>
        /// 代理切手机给下级会员发送广告
        /// </summary>
        /// <returns></returns>
        public void SendMarquee(ObteVel.Model.Marquee marquee)
        {
            // Returns void, so the caller learns nothing from this layer about whether the marquee
            // was stored.
            dal.SendMarquee(marquee);
        }

        /// <summary>
        /// Pages records for userId within an optional time window. doCount defaults to 0 and
        /// orderByStr to null.
        /// </summary>
        public DataSet GetMarqueeList(int userId, DateTime? startTime, DateTime? endTime, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            return dal.GetMarqueeList(userId, startTime, endTime, startIndex, endIndex, doCount, orderByStr);
        }

        #endregion

        #region 代理授权（shouquan / mimadongjie / ProxyEdit）

        /// <summary>
        /// 是否可以修改该代理（被修改代理必须是操作代理的直属下级代理）
        /// </summary>
        /// <param name="proxyId">操作代理ID</param>
        /// <param name="subProxyId">被修改代理ID</param>
        /// <returns>可以修改返回true</returns>
        public bool IsDirectLowerProxy(int proxyId, int subProxyId)
        {
            // Checks only the direct relationship; IsLowerProxy below is the broader check for
            // viewing.
            return dal.IsDirectLowerProxy(proxyId, subProxyId);
        }

        /// <summary>
        /// 该代理是否是操作代理自身或其下级（含各级下级）代理
        /// </summary>
        /// <param name="proxyId">操作代理ID</param>
        /// <param name="lowerProxyId">被查看代理ID</param>
        /// <returns>是自身或下级返回true</returns>
        public bool IsLowerProxy(int proxyId, int lowerProxyId)
        {
            // The bool is the DAL's answer, returned unchanged.
            return dal.IsLowerProxy(proxyId, lowerProxyId);
        }

        /// <summary>
        /// 按代理ID获取代理授权信息（ProxyID,kz,Authority,freezeState 及各开关的 m_bool，每个开关一行）
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <returns>DataSet，代理不存在时Tables[0]没有行</returns>
        public DataSet GetProxyAuthorization(int proxyId)
        {
            // Callers should check Tables[0].Rows.Count before reading, since an unknown proxy
            // yields no rows; the account overload below has the same layout.
            return dal.GetProxyAuthorization(proxyId);
        }

        /// <summary>
        /// 按代理账号获取代理授权信息（ProxyID,kz,Authority,freezeState 及各开关的 m_bool，每个开关一行）
        /// </summary>
        /// <param name="account">代理账号</param>
        /// <returns>DataSet，代理不存在时Tables[0]没有行</returns>
        public DataSet GetProxyAuthorization(string account)
        {
            // Same result layout as the ID overload above, keyed by account instead.
            return dal.GetProxyAuthorization(account);
        }

        /// <summary>
        /// 设置代理的控制标志kz及开关1、开关2
        /// </summary>
        /// <param name="kz">代理控制标志，1开 0关</param>
        /// <param name="m_bool1">开关1，1开 0关</param>
        /// <param name="m_bool2">开关2，1开 0关</param>
        /// <param name="proxyId">代理ID</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxySwitches(int kz, int m_bool1, int m_bool2, int proxyId)
        {
            // Arguments keep the order kz, m_bool1, m_bool2, proxyId, with the ID last, unlike the
            // other setters here.
            return dal.SetProxySwitches(kz, m_bool1, m_bool2, proxyId);
        }

        /// <summary>
        /// 冻结或解冻代理（只改本代理的freezeState）
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <param name="freezeState">1冻结 0解冻</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxyFreezeState(int proxyId, int freezeState)
        {
            // Unlike FreezeProxy, no operating proxy or ip is passed, and the result is a bool,
            // not an int code.
            return dal.SetProxyFreezeState(proxyId, freezeState);
        }

        /// <summary>
        /// 授权或取消授权代理
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <param name="authority">1授权 0取消授权</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxyAuthority(int proxyId, int authority)
        {
            // Same bool contract as SetProxyFreezeState: the DAL's report of whether a row
            // changed.
            return dal.SetProxyAuthority(proxyId, authority);
        }

        /// <summary>
        /// 修改代理登录密码
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <param name="password">新密码（原样写入）</param>
        /// <returns>受影响的行数，成功为1</returns>
        public int UpdatePassword(int proxyId, string password)
        {
            // Returns the DAL's affected-row count, so 0 means no proxy row matched proxyId.
            return dal.UpdatePassword(proxyId, password);
        }

        #endregion
    }
}
