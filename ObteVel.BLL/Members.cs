using System;
using System.Data;
using System.Collections.Generic;
using ObteVel.Common;
using ObteVel.Model;
namespace ObteVel.BLL
{
	/// <summary>
	/// Members
	/// </summary>
	public class Members
	{
		/// <summary>
		/// All methods hand off to this data-access object. This class adds only caching, id-list
		/// filtering and list conversion.
		/// </summary>
		private readonly ObteVel.DAL.Members dal=new ObteVel.DAL.Members();
        public Members()
		{
		}

        #region  BasicMethod
        /// <summary>
        /// 得到自动增长列的最大值
        /// </summary>
        /// <returns></returns>
        public int GetMaxId()
		{
            return dal.GetMaxId();
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int UserID)
		{
			return dal.Exists(UserID);
		}

		/// <summary>
		/// Overload that checks by account name instead of by id.
		/// </summary>
		public bool Exists(string name)
		{
			return dal.Exists(name);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(ObteVel.Model.Members model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(ObteVel.Model.Members model)
		{
			return dal.Update(model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int UserID)
		{
			return dal.Delete(UserID);
		}
		/// <summary>
		/// 批量删除数据
		/// </summary>
		public bool DeleteList(string UserIDlist )
		{
			// The comma-separated id list goes through PageValidate.SafeLongFilter with ',' as the
			// separator before it reaches the data layer. Callers pass ids as one string, for
			// example "3,7,12".
			return dal.DeleteList(ObteVel.Common.PageValidate.SafeLongFilter(UserIDlist,0,',') );
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.Members GetModel(int UserID)
		{
			
			return dal.GetModel(UserID);
		}

		/// <summary>
		/// Overload that looks the member up by account name. It uses no cache.
		/// </summary>
		public ObteVel.Model.Members GetModel(string name)
		{

			return dal.GetModel(name);
		}

		/// <summary>
		/// 得到一个对象实体，从缓存中
		/// </summary>
		public ObteVel.Model.Members GetModelByCache(int UserID)
		{
			
			// The key carries the user id, so each user has its own entry. The prefix keeps these
			// keys apart from OperateRecord keys.
			string CacheKey = "MembersModel-" + UserID;
			object objModel = ObteVel.Common.DataCache.GetCache(CacheKey);
			if (objModel == null)
			{
				// Any exception from the load or the cache write is swallowed. If only the cache
				// write fails, the freshly loaded model is still returned.
				try
				{
					objModel = dal.GetModel(UserID);
					if (objModel != null)
					{
						// The "ModelCache" setting is read in minutes on every miss. A value of 5
						// keeps the entry for five minutes after the load.
						int ModelCache = ObteVel.Common.ConfigHelper.GetConfigInt("ModelCache");
						ObteVel.Common.DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}

			// Null when the user does not exist or the load threw.
			return (ObteVel.Model.Members)objModel;
		}

		
		/// <summary>
		/// 将对象转换为实体
		/// </summary>
		public List<ObteVel.Model.Members> DataTableToList(DataTable dt)
		{
			List<ObteVel.Model.Members> modelList = new List<ObteVel.Model.Members>();
			// dt must not be null because Rows is read directly. An empty table gives an empty
			// list, never null.
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				ObteVel.Model.Members model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = dal.DataRowToModel(dt.Rows[n]);
					// Rows the data layer maps to null are dropped, so the list can be shorter
					// than the table.
					if (model != null)
					{
						modelList.Add(model);
					}
				}
			}
			return modelList;
		}



		/// <summary>
		/// 获得记录的数量
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
			return dal.GetRecordCount(strWhere);
		}

 		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            // The where and order strings are handed on exactly as the caller built them. This
            // layer does not check them.
            return dal.GetListByPage(strWhere,orderby,startIndex,endIndex);
		}

		#endregion
        /// <summary>
        /// 获取会员统计
        /// </summary>
        /// ProxyId 代理Id
        /// ProxyLevel 代理层级 0代表全部  10资深 9金牌代理  1普通代理，  用户查询传-1，或不传 
        /// userName  用户名 不传 null 不查询
        /// userID 查询的用户ID， 不查询传0
        /// LowerProxyId 下级代理， 不查询传 0
        /// Nullity 状态， 不查询-1
        /// 
        public DataSet GetMemberStat(int proxyId, int proxyLevel, String userName, int userID, int lowerProxyId, int nullity)
        {
            // The "not queried" values listed above (0, -1, null) are forwarded unchanged. This
            // layer enforces none of them.
            return dal.GetMemberStat(proxyId, proxyLevel, userName, userID,lowerProxyId,nullity);

        }

        /// <summary>
        /// 获取玩家统计
        /// </summary>
        /// <param name="proxyId">代理Id， 值为0代表超级管理员查询</param>
        /// <param name="userid">用户查询Id值为0代表不查询</param>
        /// <param name="userName">用户名 不查询 值为 空或null字符串</param>
        /// <param name="gameId">游戏类型值为0代表不查询</param>
        /// <param name="beginTime">开始日期</param>
        /// <param name="endTime">结束日期</param>
        /// <returns></returns>
        public DataSet GetMemberGameStat(int proxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime)
        {
            return dal.GetMemberGameStat(proxyId,userid,userName,gameId,beginTime,endTime);
        }


        /// <summary>
        /// 添加游戏会员至平台数据库
        /// </summary>
        /// <param name="UserName">会员账户</param>
        /// <param name="password">会员密码</param>
        /// <param name="recommendName">推荐人账户</param>
        /// <param name="phone">手机号码</param>
        /// <param name="qq">QQ账户</param>
        /// <param name="sex">性别</param>
        /// <param name="belongsAgent">所属代理</param>
        /// <param name="ip">IP地址</param>
        /// <param name="realName">真实姓名</param>
        /// <param name="handlerUserAccount">操作员账户</param>
        /// <param name="registerMachine">注册机器码</param>
        /// <returns>成功与否,1,注册成功,-1,账户已经存在,-2账户名称不符合规则</returns>
        public int AddMemberToGameUser(string UserName, string password, string recommendName, string phone, string qq, int sex, int belongsAgent, string ip, string realName, string handlerUserAccount, string registerMachine)
        {
            // Returns the data layer's code unchanged: 1 registered, -1 account exists, -2 account
            // name rejected.
            return dal.AddMemberToGameUser(UserName,password,recommendName,phone,qq,sex,belongsAgent,ip,realName, handlerUserAccount,registerMachine);
        }


        /// <summary>
        /// 修改平台会员或数据库
        /// </summary>
        /// <param name="ProxyID">代理Id</param>
        /// <param name="UserId">平台会员Id</param>
        /// <param name="password">会员密码</param>
        /// <param name="realName">真实姓名</param>
        /// <param name="phone">手机号码</param>
        /// <param name="qq">QQ账户</param>
        /// <param name="NewProxyId">会员所属代理</param>
        /// <param name="ip">IP地址</param>
        /// <param name="handlerUserAccount">操作员账户</param>
        /// <param name="bankPwd">保险柜密码</param>
        /// <returns>成功与否,1,注册成功,-1,账户已经存在,-2账户名称不符合规则</returns>
        public int ModifyMemberToGameUser(int ProxyID, int UserId, string password, string realName, string phone, string qq, int NewProxyId, string ip, string handlerUserAccount, string bankPwd)
        {
            // The status code comes straight from the data layer. NewProxyId lets the same call
            // move the member to another agent.
            return dal.ModifyMemberToGameUser(ProxyID, UserId, password, realName, phone, qq, NewProxyId, ip, handlerUserAccount,bankPwd);
        }

        /// <summary>
        /// 根据用户Id或账户获取用户详细资料
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="userAccount">用户账户</param>
        /// <returns></returns>
        public DataSet GetModelInfo(int userId = 0, string userAccount = null)
        {
            // Both arguments are optional and forwarded as given. The data layer decides which one
            // identifies the user.
            return dal.GetModelInfo(userId, userAccount);
        }

        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <param name="proxyID">代理ID，值为-1代表查询代理下会员</param>
        /// <param name="userName">会员用户名，传null或空字符串代表不查询</param>
        /// <param name="userID">会员ID，值为0代表不查询</param>
        /// <param name="startIndex">开始索引，值为0代表不分页查询</param>
        /// <param name="endIndex">结束索引，值为0代表不分页查询</param>
        /// <param name="doCount">值为0查询数据，值为1代表查询总记录</param>
        /// <param name="lowerProxyId"> 下级代理Id值为0代表不查询</param>
        /// <param name="nullity">值为-1时代表不查询</param>
        /// <param name="orderByStr">排序字符串，传 null 采用默认排序</param>
        /// <returns></returns>
        public DataSet GetMemberList(int proxyID, string userName, int userID, int startIndex, int endIndex,short doCount=0,int lowerProxyId=0,int nullity = -1,string orderByStr = null)
        {
            // doCount changes the result shape. 0 returns rows and 1 returns the total record
            // count, so callers read the DataSet differently for each.
            return dal.GetMemberList(proxyID, userName, userID,startIndex,endIndex,doCount,lowerProxyId,nullity, orderByStr);
        }

        /// <summary>
        /// 用户税收记录
        /// </summary>
        /// <param name="userID">用户Id，值为0代表全部查询</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="endIndex">结束索引</param>
        /// <param name="doCount">值为1时查询总记录</param>
        /// <param name="orderByStr">排序</param>
        /// <returns></returns>
        public DataSet GetUserTaxList(int userID, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
        {
            return dal.GetUserTaxList(userID, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 代理收益记录
        /// </summary>
        /// <param name="ProxyId">代理Id,值为0代表全部查询</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="endIndex">结束索引</param>
        /// <param name="doCount">值为1时查询总记录</param>
        /// <param name="orderByStr">排序</param>
        /// <returns></returns>
        public DataSet GetProxyTaxList(int ProxyId, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
        {
            return dal.GetProxyTaxList(ProxyId, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 获取玩家上下分记录
        /// </summary>
        /// <param name="userID">游戏用户Id  0 则查询全部</param>
        /// <param name="operate">为true时 游戏用户上下分 为Flase时平台代理上下分</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="endIndex">结束索引</param>
        /// <param name="doCount">为1时查询总记录</param>
        /// <param name="proxyId">代理Id 0则查询全部</param>
        /// <param name="orderByStr">排序</param>
        /// <returns></returns>
        public DataSet GetUserScoreList(int userID, bool operate, int startIndex, int endIndex, short doCount = 0, int proxyId = 0, string orderByStr = null)
        {
            // operate selects which records are returned: true gives game-user score changes,
            // false gives platform-agent score changes.
            return dal.GetUserScoreList(userID,operate,startIndex,endIndex,doCount,proxyId, orderByStr);
        }


        /// <summary>
        /// 解锁机器码
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <param name="UserID">会员ID</param>
        /// <param name="IP">IP地址</param>
        /// <param name="handlerUserAccount">操作员账户</param>
        /// <returns>
        /// 平台账户不存在返回1
        /// 游戏账户不存在返回4
        /// 成功则返回7
        /// 失败发返回8
        /// </returns>
        public int UnlockMachine(int ProxyID, int UserID, string IP, string handlerUserAccount)
        {
            // Result codes per the summary: 1 no platform account, 4 no game account, 7 success, 8
            // failure.
            return dal.UnlockMachine(ProxyID, UserID, IP, handlerUserAccount);
        }

        /// <summary>
        /// 解冻冻结游戏账户
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <param name="UserID">会员ID</param>
        /// <param name="IP">IP地址</param>
        /// <param name="handlerUserAccount">操作员账户</param>
        /// <param name="Operate">为1时解冻游戏账户，为0代表冻结游戏账户</param>
        /// <returns>
        /// 平台账户不存在返回1
        /// 游戏账户不存在返回4
        /// 成功则返回10
        /// 失败发返回11
        /// </returns>
        public int FreezeGameUser(int ProxyID, int UserID, int Operate, string IP, string handlerUserAccount)
        {
            // Operate 1 unfreezes and 0 freezes. Success is 10 and failure is 11, so callers must
            // compare against those values, not 1.
            return dal.FreezeGameUser(ProxyID, UserID,Operate,IP, handlerUserAccount);
        }


        /// <summary>
        /// 转账,从发送者到接收者
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Receiver"></param>
        /// <param name="Amount"></param>
        /// <param name="handlerUserAccount">操作员账户</param>
        /// <param name="IP"></param>
        /// <returns>转账成功则返回true，否则返回false;1：转账成功，2：转账失败-2：接收者为游戏玩家，3：接收者非游戏用户，4：游戏发送者分数不足，-3：接收者为平台账户不允许转账，-4:接收平台账户不合理不允许转账，-5：发送者为平台账户，6：发送者是平台账户 ，且账户分数不足;7:接受者账户异常，8：发送者账户异常;
        /// </returns>
        public int TransMemberScore(int Sender, int Receiver, long Amount,string IP,string handlerUserAccount)
        {
            // Amount is a long score value. The result is one of the integer codes listed above,
            // for example 4 when the sending player's score is too low, so callers must test
            // specific codes.
            return dal.TransMemberScore(Sender, Receiver, Amount,IP,handlerUserAccount);
        }
        /// <summary>
        /// 会员的游戏记录获取
        /// </summary>
        /// <param name="proxyId">代理Id</param>
        /// <param name="SubProxyId">下级代理Id， 传 0查询代理下所有玩家</param>
        /// <param name="userid">会员Id</param>
        /// <param name="userName">会会员账户，传 null查询该代理下所有玩家</param>
        /// <param name="gameId">游戏类型Id</param>
        /// <param name="beginTime">开始日期</param>
        /// <param name="endTime">结束日期</param>
        /// <param name="startIndex">查询起始索引</param>
        /// <param name="endIndex">查询结束索引</param>
        /// <param name="doCount">为1时查询记录总数</param>
        /// <param name="orderByStr">排序字符串</param>
        /// <returns></returns>
        public DataSet GetUserGameRecord(int proxyId, int SubProxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            return dal.GetUserGameRecord(proxyId, SubProxyId, userid, userName, gameId, beginTime, endTime, startIndex, endIndex, doCount, orderByStr);
        }
        /// <summary>
        /// 获取会员排行
        /// </summary>
        /// <param name="RankType"> 0为财富排行 其他值为赢分排行</param>
        /// <param name="proxyId">代理工号</param>
        /// <param name="rankdate">排行日期，其中财富排行默认当天</param>
        /// <returns></returns>
        public DataSet GetMemberRank(int RankType,int proxyId, DateTime rankdate)
        {
            DataSet ds = null;
            // RankType 0 gives the wealth ranking, which takes only proxyId and ignores rankdate.
            // Any other value gives the win ranking for rankdate.
            if (RankType==0)
            {
                ds = dal.GetMemberLoseRank(proxyId);//财富排行
            }
            else
            {
                ds = dal.GetMemberWinRank(proxyId, rankdate);
            }
            return ds;
        }

        /// <summary>
        /// 获取玩家调控记录
        /// </summary>
        /// <param name="Sender">发送者</param>
        /// <param name="UserID"> 用户Id0 则查询全部</param>
        /// <param name="Vip">Vip平率，0查询全部，1查询获利（高频），2查询中频， 3 查询普通， 4查询低频，5查询亏损</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="endIndex">结束索引</param>
        /// <param name="doCount">为1时查询总记录</param>
        /// <returns></returns>
        public DataSet GetUserGameControl(int Sender, int UserID, int Vip, int startIndex, int endIndex, short doCount = 0)
        {
            return dal.GetUserGameControl(Sender, UserID, Vip, startIndex, endIndex, doCount);
        }

        /// <summary>
        /// 玩家游戏调控
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="UserId"></param>
        /// <param name="ControlValue"></param>
        /// <param name="IP"></param>
        /// <param name="GameId"></param>
        /// <param name="RoomId"></param>
        /// <returns></returns>
        public int UserGameControl(int Sender, int UserId, long ControlValue, string IP, int GameId=0,int RoomId=0)
        {
            // GameId and RoomId are 0 when the caller omits them. The data layer's result code is
            // returned unchanged.
            return dal.UserGameControl(Sender, UserId, ControlValue, IP, GameId, RoomId);
        }

        /// <summary>
        /// 处理会员支付单
        /// </summary>
        /// <param name="UserId">用户Id</param>
        /// <param name="OrderId">订单Id， -1代表为处理失败订单</param>
        /// <param name="CancelRemark">处理订单备注</param>
        /// <param name="IP">IP地址</param>
        /// <returns></returns>
        public int DealWithPayOrder(int UserId, int OrderId, string CancelRemark, string IP)
        {
            // Always passes the constant 1 as the final argument, so callers of this method cannot
            // vary it.
            return dal.DealWithPayOrder(UserId, OrderId, CancelRemark, IP, 1);

        }
        /// <summary>
        /// 获取游戏用户信息
        /// </summary>
        /// <param name="UserId">游戏玩家Id</param>
        /// <returns></returns>
        public TUsers GetGameUserInfo(int UserId)
        {
            return dal.GetGameUserInfo(UserId);
        }

        /// <summary>
        /// 获取游戏用户信息
        /// </summary>
        /// <param name="UserName">游戏玩家账户</param>
        /// <returns></returns>
        public TUsers GetGameUserInfo(string UserName)
        {
            // Overload that looks the game user up by account name instead of id.
            return dal.GetGameUserInfo(UserName);
        }



        /// <summary>
        /// 获取游戏用户分数
        /// </summary>
        /// <param name="UserId">游戏玩家Id</param>
        /// <returns></returns>
        public GameUserScore GetGameUserScore(int UserId)
        {
            return dal.GetGameUserScore(UserId);
        }



        /// <summary>
        /// 获取被锁定的游戏用户
        /// </summary>
        /// <param name="proxyId">代理Id</param>
        /// <param name="startIndex">开始索引， 值为0 不分页查询</param>
        /// <param name="endIndex">结束索引 值为0 不分页查询</param>
        /// <param name="doCount">0代表不查询记录总数</param>
        /// <returns></returns>
        public DataSet GetGameScoreLocker(int proxyId, int startIndex, int endIndex, int doCount = 0)
        {
            // startIndex and endIndex of 0 return every locked user without paging.
            return dal.GetGameScoreLocker(proxyId, startIndex, endIndex, doCount);
        }

        /// <summary>
        /// 获取财富排行
        /// </summary>
        /// <param name="userId">代理Id， 值为0不限定</param>
        /// <returns></returns>
        public DataSet GetScoreRanking(int userId = 0)
        {
           // The argument is an agent id despite its name. 0 applies no agent filter.
           return  dal.GetScoreRanking(userId);
        }


        /// <summary>
        /// 获取赢分排行榜
        /// </summary>
        /// <param name="userId">代理Id， 值为0不限定</param>
        /// <returns></returns>
        public DataSet GetWinRanking(int userId = 0)
        {
           return   dal.GetWinRanking(userId);
        }

        /// <summary>
        /// 获取代理下会员的炸金花(zjh)数据
        /// </summary>
        /// <param name="proxyId">代理Id</param>
        /// <returns></returns>
        public DataSet GetZJH(int proxyId)
        {
            return dal.GetZJH(proxyId);
        }

        /// <summary>
        /// 获取代理下指定会员的炸金花(zjh)数据
        /// </summary>
        /// <param name="proxyId">代理Id</param>
        /// <param name="userId">会员Id</param>
        /// <returns></returns>
        public DataSet GetZJH(int proxyId, int userId)
        {
            // Overload that narrows the agent's data to a single member.
            return dal.GetZJH(proxyId, userId);
        }

        /// <summary>
        /// 会员kx清零
        /// </summary>
        /// <param name="userId">会员Id</param>
        /// <returns>有更新返回true</returns>
        public bool ResetKx(int userId)
        {
            // True when the data layer reports that a row was updated.
            return dal.ResetKx(userId);
        }
    }
}
