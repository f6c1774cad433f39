using ObteVel.Model;
using System.Collections.Generic;

namespace ObteVel.BLL
{
	/// <summary>
	/// 操作员业务逻辑类Operator 的摘要说明。
	/// </summary>
	public class Operator
	{
		/// <summary>
		/// Static, so one data-access object is shared by every Operator instance and by concurrent
		/// callers.
		/// </summary>
		public static readonly DAL.Operator dal = new DAL.Operator();
		public Operator()
		{ }

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			return dal.GetMaxId();
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		/// <param name="model">操作员信息</param>
		/// <returns>成功返回1（大于1），否则返回操作错误代码（0-表示状态错误，-1-表示该操作员已存在）</returns>
		public int Add(ObteVel.Model.Operator model, string IP)
		{
			// The result code comes from the data layer: 1 success, 0 status error, -1 operator
			// already exists.
			return dal.Add(model, IP);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="model">操作员信息</param>
		/// <returns>成功返回1（大于1），否则返回操作错误代码</returns>
		public int Update(ObteVel.Model.Operator model, string IP)
		{
			return dal.Update(model, IP);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int OperatorId)
		{
			return dal.Delete(OperatorId);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.Operator GetModel(int OperatorId)
		{
			return dal.GetModel(OperatorId);
		}

        /// <summary>
        /// 获取某代理下的操作员列表
        /// </summary>
        /// <param name="ProxyId">代理id</param>
        /// <returns></returns>
        public List<ObteVel.Model.Operator> GetModelList(int ProxyId)
        {
            return dal.GetModelList(ProxyId);
        }

		/// <summary>
		/// 代理商操作员登陆
		/// </summary>
		/// <param name="username">用户名</param>
		/// <param name="password">用户密码</param>
		/// <param name="ip"></param>
		/// <param name="result">输出参数，操作为 信息有误：0，用户不存在：-1，密码错误：-2,登录成功:1</param>
		/// <returns></returns>
		public ProxyOperator ProxyOperatorLogin(string username, string password, string ip, out int result)
		{
			// result is set by the data layer: 1 success, 0 bad input, -1 no such user, -2 wrong
			// password.
			return dal.ProxyOperatorLogin(username, password, ip, out result);
		}

        /// <summary>
        /// 获取某代理下的操作员列表
        /// </summary>
        /// <param name="ProxyId">代理id</param>
        /// <returns></returns>
        public List<ObteVel.Model.Operator> GetOperatorList(int ProxyId)
        {
            return dal.GetOperatorList(ProxyId);
        }

        /// <summary>
        /// 获取某代理下指定ID的操作员（列表，最多一条）
        /// </summary>
        /// <param name="ProxyId">代理id</param>
        /// <param name="OperatorId">操作员id</param>
        /// <returns></returns>
        public List<ObteVel.Model.Operator> GetOperatorList(int ProxyId, int OperatorId)
        {
            // Returns a list holding at most one operator, so callers check Count rather than
            // null.
            return dal.GetOperatorList(ProxyId, OperatorId);
        }

        /// <summary>
        /// 获取反馈列表
        /// </summary>
        /// <param name="State">反馈状态，只返回该状态的反馈</param>
        /// <returns></returns>
        public System.Data.DataSet Getfankui(int State)
        {
            // Only feedback with exactly this State is returned.
            return dal.Getfankui(State);
        }
	}
}
