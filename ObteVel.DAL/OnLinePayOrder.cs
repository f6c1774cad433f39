/*
 * Reads and writes player recharge data through the Enterprise Library data block. Each method
 * gets the default configured database from DatabaseFactory, builds either a stored-procedure call
 * or a parameterised SQL string, runs it, and maps the outcome to a string, bool, DataSet, int or
 * TUsers. The class holds no fields, so its methods can be called in any order. Order requests and
 * online filling return the ErrDescribe output parameter as text, while live-card filling turns
 * that text into an exception. User lookups pass one reader row to a private helper that copies it
 * into a TUsers.
 */
using ObteVel.Model;
using ObteVel.Model.Treasure;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace ObteVel.DAL
{
    /// <summary>
    /// 支付服务
    /// </summary>
    public class OnLinePayOrder
    {
        /// <summary>
        /// 请求订单
        /// </summary>
        /// <param name="operUserID">玩家游戏ID</param>
        /// <param name="shareId">渠道ID</param>
        /// <param name="accounts">充值游戏账号</param>
        /// <param name="orderId">订单Id</param>
        /// <param name="cardTypeId">充值类型</param>
        /// <param name="cardTotal">充值数量</param>
        /// <param name="orderAmount">订单金额</param>
        /// <param name="ip">充值IP</param>
        /// <returns>充值结果</returns>
        public string RequestOrder(int operUserID, int shareId, string accounts, string orderId, int cardTypeId, int cardTotal,
            int orderAmount, string ip)
        {
            string result;

            // Sends each argument to RP_OnLinePayOrder and returns whatever the procedure writes
            // into ErrDescribe, so the caller decides success by inspecting that text.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("RP_OnLinePayOrder");

            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, operUserID);
            database.AddInParameter(dbCommand, "ShareID", DbType.Int32, shareId);
            database.AddInParameter(dbCommand, "Accounts", DbType.String, accounts);
            database.AddInParameter(dbCommand, "OrderID", DbType.String, orderId);

            database.AddInParameter(dbCommand, "CardTypeID", DbType.Int32, cardTypeId);
            database.AddInParameter(dbCommand, "CardTotal", DbType.Int32, cardTotal);
            database.AddInParameter(dbCommand, "OrderAmount", DbType.Int32, orderAmount);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, ip);

            // add out value
            database.AddOutParameter(dbCommand, "ErrDescribe", DbType.String, 100);

            // ErrDescribe is declared with a size of 100 characters and is only filled in once
            // ExecuteNonQuery has returned, which is why it is read afterwards.
            database.ExecuteNonQuery(dbCommand);

            object objErrText = database.GetParameterValue(dbCommand, "ErrDescribe");
            // A DBNull output is not null here, and its ToString yields an empty string, so both
            // branches give empty text when the procedure sets no message.
            if (objErrText != null)
            {
                result = objErrText.ToString();
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// 请求订单
        /// </summary>
        /// <param name="onlineOrder"></param>
        /// <returns></returns>
        public string RequestOrder(OnlineOrder onlineOrder)
        {
            string result;
            Database database = DatabaseFactory.CreateDatabase();
            // Uses the same stored procedure and parameter names as the overload above, with
            // values taken from the OnlineOrder properties; keep the two in step when the
            // procedure's parameters change.
            DbCommand dbCommand = database.GetStoredProcCommand("RP_OnLinePayOrder");

            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, onlineOrder.OperUserID);
            database.AddInParameter(dbCommand, "ShareID", DbType.Int32, onlineOrder.ShareID);
            database.AddInParameter(dbCommand, "Accounts", DbType.String, onlineOrder.Accounts);
            database.AddInParameter(dbCommand, "OrderID", DbType.String, onlineOrder.OrderID);

            database.AddInParameter(dbCommand, "CardTypeID", DbType.Int32, onlineOrder.CardTypeID);
            database.AddInParameter(dbCommand, "CardTotal", DbType.Int32, onlineOrder.CardTotal);
            database.AddInParameter(dbCommand, "OrderAmount", DbType.Int32, onlineOrder.OrderAmount);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, onlineOrder.IPAddress);

            // add out value
            database.AddOutParameter(dbCommand, "ErrDescribe", DbType.String, 100);

            database.ExecuteNonQuery(dbCommand);

            object objErrText = database.GetParameterValue(dbCommand, "ErrDescribe");
            if (objErrText != null)
            {
                result = objErrText.ToString();
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// 充值成功后通知功能
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public bool HandleRechargeSuccess(string orderId)
        {
            // Runs a one-line query with the order id bound as @OrderID and discards its result.
            // The method returns true whenever execution completes and false for any exception,
            // including connection failures, so the caller gets no error detail.
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = database.GetSqlStringCommand("select 1 where 0 = @OrderID");
                database.AddInParameter(dbCommand, "OrderID", DbType.String, orderId);

                database.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取给玩家充值订单
        /// </summary>
        /// <param name="orderId">筛选条件</param>
        /// <returns></returns>
        public DataSet GetOnLinePayOrder(string orderId = null)
        {
            StringBuilder strSql = new StringBuilder();
            // Only orders with OrderStatus 0 whose InputDate falls on the current day are
            // selected. Minute is timestampdiff(minute, now(), InputDate), which is InputDate
            // minus now in whole minutes, so an order entered 30 minutes ago shows -30.
            strSql.Append("select OrderID,Accounts,CardTypeID,CardTotal,OrderAmount,OrderStatus,InputDate, timestampdiff(minute,now(),InputDate) Minute  from OnLinePayOrder where OrderStatus = 0 and datediff(now(),InputDate)= 0 ");
            // The clause and its parameter are added under the same test so the SQL text and the
            // parameter list always match; a null, empty or blank id returns all of today's
            // pending orders.
            if (!string.IsNullOrWhiteSpace(orderId)) {
                strSql.Append(" and OrderID = @OrderID ");
            }

            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            if (!string.IsNullOrWhiteSpace(orderId)) {
                database.AddInParameter(dbCommand, "OrderID", DbType.String, orderId);
            }
            // The returned DataSet holds the rows of the single query above with the listed
            // columns.
            return database.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="strOrdersID"></param>
        /// <param name="strIPAddress"></param>
        /// <returns></returns>
        public string FilledOnline(string strOrdersID, string strIPAddress)
        {
            string result = string.Empty;

            // Passes the order id string and the IP to GSP_FilledOnline and returns its
            // ErrDescribe text.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("GSP_FilledOnline");
            database.AddInParameter(dbCommand, "ORDERS", DbType.String, strOrdersID);
            // OperUserID is always sent as 0 from this method.
            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, 0);
            
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, strIPAddress);
 
            // add out value
            database.AddOutParameter(dbCommand, "ErrDescribe", DbType.String, 100);

            database.ExecuteNonQuery(dbCommand);

            object objErrText = database.GetParameterValue(dbCommand, "ErrDescribe");

            // result starts as string.Empty, so only a non-null output replaces it.
            if (objErrText != null)
            {
                result = objErrText.ToString();            
            }
            return result;
        }


        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="operUserID">玩家userId</param>
        /// <param name="serialId">充值卡加密码</param>
        /// <param name="password">充值卡解密码</param>
        /// <param name="accounts">游戏账号</param>
        /// <param name="ip">充值IP</param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserID,string serialId,string password, string accounts, string ip)
        {
            // Sends the card's serial and password, together with the player id, account and IP,
            // to GSP_FilledLiveCard and returns the result sets it produces.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("GSP_FilledLiveCard");

            // add in value
            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, operUserID);

            database.AddInParameter(dbCommand, "SerialID", DbType.String, serialId);
            database.AddInParameter(dbCommand, "LiveCardPassword", DbType.String, password);

            database.AddInParameter(dbCommand, "Accounts", DbType.String, accounts);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, ip);

            // add out value
            database.AddOutParameter(dbCommand, "ErrDescribe", DbType.String, 100);
            database.AddParameter(dbCommand, "RETURN_VALUE", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, "", DataRowVersion.Default, 0);
            // ExecuteDataSet loads every result set the procedure returns before the output
            // parameter is read.
            DataSet dataSet = database.ExecuteDataSet(dbCommand);
            object objErrText = database.GetParameterValue(dbCommand, "ErrDescribe");

            // Any non-blank ErrDescribe is raised as an exception carrying that text, even when
            // result sets came back; null or blank text falls through to the table check.
            if (objErrText != null && !string.IsNullOrWhiteSpace(objErrText.ToString()))
            {
                throw new Exception(objErrText.ToString());
            }
            // A procedure that returns no result set raises an exception instead of returning an
            // empty DataSet, so a caller that receives a value can rely on at least one table.
            if (dataSet.Tables.Count <= 0)
            {
                throw new Exception("未获取数据");
            }

            return dataSet;
        }

        /// <summary>
        /// 获取支付的最低金额
        /// </summary>
        /// <returns></returns>
        public int GetMinPayAmount()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Score from OnLinePayConfig ");
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            DataSet ds = database.ExecuteDataSet(dbCommand);
            // Takes Score from the first row only, so other rows in OnLinePayConfig are ignored.
            // An empty result throws IndexOutOfRangeException, and a DBNull score makes
            // Convert.ToInt32 throw InvalidCastException.
            return Convert.ToInt32(ds.Tables[0].Rows[0]["Score"]);
        }

                    
        /// <summary>
        /// Looks up a GameScoreInfo row by user id, by account, or by both joined with AND; the
        /// Tourist column is read back under the alias AgentID.
        /// </summary>
        public TUsers GetGameUserInfo(int? UserId = null, string account = null)
        {
            Database database = DatabaseFactory.CreateDatabase();

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT UserID,UserName,PassWord,BankPassword,IsRobot,Tourist AS AgentID,PhoneNumber,RegisterMobile,Disabled ");
            strSql.Append("  FROM GameScoreInfo WHERE ");
            if (UserId != null)
            {
                strSql.Append(" UserID  = @UserID ");
            }
            if (!string.IsNullOrWhiteSpace(account))
            {
                // The AND prefix is used only when the UserID clause comes before it. For example,
                // UserId 5 with an account gives "UserID = @UserID AND Accounts = @Accounts".
                strSql.Append(UserId != null ? " AND Accounts = @Accounts " : " Accounts = @Accounts ");
            }

            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            if (UserId != null)
            {
                database.AddInParameter(dbCommand, "UserID", DbType.Int32, UserId);
            }

            if (!string.IsNullOrWhiteSpace(account)) {
                database.AddInParameter(dbCommand, "Accounts", DbType.String, account);
            }
            TUsers tUsers = null;
            using (IDataReader reader = database.ExecuteReader(dbCommand))
            {
                // A fresh TUsers is created before reading, so when no row matches the caller gets
                // an empty object rather than null; only the first matching row is copied.
                tUsers = new TUsers();
                if (reader.Read())
                {
                    tUsers = fillTUser(reader);
                }
            }

            return tUsers;
        }

        /// <summary>
        /// Copies one row into a new TUsers. UserID uses a direct cast and so needs the column to
        /// arrive as a boxed Int32, while Disabled and IsRobot go through Convert.ToInt32 and
        /// accept other numeric types; all three keep their defaults when the column is DBNull.
        /// </summary>
        private TUsers fillTUser(IDataReader reader)
        {
            TUsers tUsers = new TUsers();
            object ojb = reader["UserID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                tUsers.UserID = (int)ojb;
            }

            // ToString on a DBNull value gives an empty string, so null text columns become empty
            // strings rather than null.
            tUsers.UserName = reader["UserName"].ToString();

            tUsers.Password = reader["PassWord"].ToString();
            tUsers.BankPassword = reader["BankPassword"].ToString();

            ojb = reader["Disabled"];
            if (ojb != null && ojb != DBNull.Value)
            {
                tUsers.Disabled = Convert.ToInt32(ojb);
            }

            ojb = reader["IsRobot"];
            if (ojb != null && ojb != DBNull.Value)
            {
                tUsers.IsRobot = Convert.ToInt32(ojb);
            }

            // AgentID receives the Tourist column as text through the query's alias.
            tUsers.AgentID = reader["AgentID"].ToString();

            return tUsers;
        }

    }
}
