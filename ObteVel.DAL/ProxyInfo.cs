/*
 * Reads and changes Proxy rows and their related tables (score records, levels, switches, marquee
 * messages, pay orders) through the Enterprise Library data block. Every database method gets the
 * default configured Database from DatabaseFactory, builds either a SQL text command or a
 * stored-procedure command, runs it and returns a number, a bool, a list, a DataSet, a ProxyInfo
 * model or nothing. The class has no fields, so calls share no state and need no particular order.
 * Reader lookups turn the current row into a model through ReaderBind, and DataRowToModel does the
 * same for a DataRow taken from a DataSet. Procedures that report a status do so through a
 * ReturnValue parameter, which is read with GetParameterValue only after the command has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using ObteVel.DBUtility;
using ObteVel.Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace ObteVel.DAL
{
	/// <summary>
	/// 数据访问类:ProxyInfo
	/// </summary>
	public class ProxyInfo
	{
		/// <summary>
		/// Returns the largest ProxyID in Proxy, or 1 when the table is empty; with IDs 3 and 7 it
		/// returns 7, not the next free ID, so the result is not a ready-made new key.
		/// </summary>
		public int GetMaxId()
		{
            string strsql = "select max(ProxyID) from Proxy";
            Database db = DatabaseFactory.CreateDatabase();
            Object result = db.ExecuteScalar(CommandType.Text, strsql);
            // max() over an empty table still returns one row holding DBNull, so that case is
            // caught here before int.Parse would see an empty string.
            if (result == System.DBNull.Value || result == null)
            {
                return 1;
            }
            else
            {
                // The scalar is parsed through its string form, so a max that does not fit in int
                // throws instead of returning.
                return int.Parse(result.ToString());
            }
		}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ProxyID)
		{
            // Counts rows with this ProxyID and returns true when the count is above zero.
            // count(1) always returns one row, so the null/DBNull branch below is only a guard on
            // the scalar.
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Proxy");
            strSql.Append(" where ProxyID=@ProxyID");
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The ID is bound as a named parameter rather than written into the text.
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            object obj = db.ExecuteScalar(dbCommand);
            if (Object.Equals(obj, DBNull.Value) || obj == null)
            {
                return false;
            }
            else
            {
                int cmdresult = 0;
                // A count of 0 gives false and any positive count gives true.
                cmdresult = int.Parse(obj.ToString());
                if (cmdresult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
		}
        /// <summary>
        /// 检查代理账号是否存在
        /// </summary>
        public bool Exists(string username)
        {
            // Same count-and-compare test as the ID overload, but matched on the Account column,
            // so an account held by several rows still gives true.
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Proxy");
            strSql.Append(" where Account=@Account");
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The account is bound as a parameter, so it is compared as a value whatever
            // characters it contains.
            db.AddInParameter(dbCommand, "Account", DbType.String, username);
            var obj = db.ExecuteScalar(dbCommand);
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
            {
                return false;
            }
            else
            {
                int cmdresult = 0;
                cmdresult = int.Parse(obj.ToString());
                if (cmdresult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(string username,string password,string realName,string phone,string qq,int assignProportion,int initDeposit,int belongsAgent, string ip, int authority, int profitProportion = 0)
		{
            // Creates a proxy through USP_AddProxy and returns that procedure's RETURN code. The
            // row is written by the procedure, so this method only binds the values and reads back
            // the code.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_AddProxy");
            // Parameters are matched to the procedure by name, so their order here need not follow
            // the procedure's parameter list.
            db.AddInParameter(dbCommand, "@username", DbType.String, username);
            db.AddInParameter(dbCommand, "@password", DbType.String, password);
            db.AddInParameter(dbCommand, "@realName", DbType.String, realName);
            db.AddInParameter(dbCommand, "@phone", DbType.String, phone);
            db.AddInParameter(dbCommand, "@qq", DbType.String, qq);
            // assignProportion and authority are bound as Int16, so their values must fit
            // -32768..32767 even though the arguments are int.
            db.AddInParameter(dbCommand, "@assignProportion", DbType.Int16, assignProportion);
            db.AddInParameter(dbCommand, "@initDeposit", DbType.Int32, initDeposit);
            db.AddInParameter(dbCommand, "@belongsAgent", DbType.Int32, belongsAgent);
            db.AddInParameter(dbCommand, "@ip", DbType.String, ip);
            db.AddInParameter(dbCommand, "@authority", DbType.Int16, authority);
            // profitProportion defaults to 0 when the caller omits it, and that 0 is what the
            // procedure receives.
            db.AddInParameter(dbCommand, "@ProfitProportion", DbType.Int32, profitProportion);
            // Declares the RETURN slot. ADO.NET fills it only after execution, which is why it is
            // read after ExecuteNonQuery below.
            db.AddParameter(dbCommand, "@result", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            // The return code goes through its string form to the int that callers test.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@result").ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(int ProxyId,string password,string realName, string phone, string qq, int assignProportion, string ip, int authority, string handlerUserAccount, string bankPassword = null, int profitProportion = 0)
		{

            // Updates a proxy through USP_ProxyUpdate and returns its RETURN code.
            // handlerUserAccount and ip are passed together with the new field values.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_ProxyUpdate");
            db.AddInParameter(dbCommand, "@authority", DbType.Int16, authority );
            db.AddInParameter(dbCommand, "@handlerUserAccount", DbType.String, handlerUserAccount);
            db.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, ProxyId);
            db.AddInParameter(dbCommand, "@password", DbType.String, password);
            db.AddInParameter(dbCommand, "@realName", DbType.String, realName);
            db.AddInParameter(dbCommand, "@assignProportion", DbType.Int16, assignProportion);
            db.AddInParameter(dbCommand, "@ip", DbType.String, ip);
            db.AddInParameter(dbCommand, "@phone", DbType.String, phone);
            db.AddInParameter(dbCommand, "@qq", DbType.String, qq);
            // bankPassword defaults to null when the caller omits it, and that null is what gets
            // bound.
            db.AddInParameter(dbCommand, "@BankPassword", DbType.String, bankPassword);
            db.AddInParameter(dbCommand, "@ProfitProportion", DbType.Int32, profitProportion );
            // The RETURN code is read after ExecuteNonQuery, in the same way as in Add.
            db.AddParameter(dbCommand, "@result", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@result").ToString());
		}
		/// <summary>
		/// Deletes the Proxy row with this ID and reports whether any row was removed. An unknown
		/// ID affects 0 rows and gives false.
		/// </summary>
		public bool Delete(int ProxyID)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from Proxy ");
            strSql.Append(" where ProxyID=@ProxyID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            int rows = db.ExecuteNonQuery(dbCommand); 
            if (rows>0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.ProxyInfo GetModel(int ProxyID)
        {
            // Loads the full Proxy row for an ID and maps it with ReaderBind. It returns null when
            // no row matches, and only the first row is read.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from Proxy ");
            strSql.Append(" where ProxyID=@ProxyID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            ObteVel.Model.ProxyInfo model = null;
            // The reader is disposed when the using block ends, after ReaderBind has copied every
            // value into the model.
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    // Read() must have succeeded first, because ReaderBind takes its values from
                    // the reader's current row.
                    model = ReaderBind(dataReader);
                }
                else
                {
                    model = null;
                }
            }
            return model;
        }

        /// <summary>
        /// 按代理账号得到ProxyInfo实体
        /// </summary>
        /// <param name="ProxyName">代理账号</param>
        /// <returns>代理信息实体</returns>
        public ObteVel.Model.ProxyInfo GetModel(string ProxyName)
        {
            // Same lookup keyed on Account. If several rows share the account, only the first one
            // the database returns is mapped.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from Proxy ");
            strSql.Append(" where Account=@ProxyAccount");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The account is bound as a parameter named ProxyAccount to match the placeholder
            // above.
            db.AddInParameter(dbCommand, "ProxyAccount", DbType.String, ProxyName);
            ObteVel.Model.ProxyInfo model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
                else
                {
                    model = null;
                }
            }
            return model;
        }
		/// <summary>
		/// 从DataRow中读取实体
		/// </summary>
		public ObteVel.Model.ProxyInfo DataRowToModel(DataRow row)
		{
            // Maps a DataRow from a DataSet into a new model. A null row gives a model holding
            // default values rather than null.
            ObteVel.Model.ProxyInfo model = new ObteVel.Model.ProxyInfo();
            if (row == null)
            {
                return model;
            }
            // Each column is tested for null and for empty text. DBNull.ToString() returns an
            // empty string, so database NULLs leave the model's default value. The row must
            // contain every column named below, because DataRow's indexer throws for an unknown
            // column.
            if (row["ProxyID"] != null && row["ProxyID"].ToString() != "")
            {
                model.ProxyID = int.Parse(row["ProxyID"].ToString());
            }
            if (row["authority"] != null && row["authority"].ToString() != "")
            {
                // '1' or 'true' in any letter case gives true, and any other non-empty text gives
                // false. For example 'True' gives true and '0' gives false.
                if ((row["authority"].ToString() == "1" || row["authority"].ToString()=="true" || row["authority"].ToString().ToLower() == "true"))
                {
                    model.authority = true;
                }
                else
                {
                    model.authority = false;
                }
            }
            if (row["score"]!=null && row["score"].ToString() !="")
            {
                // Numeric columns are parsed from their text, so text that does not parse as the
                // target type throws FormatException or OverflowException.
                model.score = long.Parse(row["score"].ToString());
            }
            if (row["tmpTax"] != null && row["tmpTax"].ToString() != "")
            {
                // tmpTax and allTax are parsed as int and only then widened to long, so their text
                // must lie within the int range even though the model fields are long.
                model.tmpTax = (long)(int.Parse(row["tmpTax"].ToString()));
            }
            if (row["allTax"] != null && row["allTax"].ToString() != "")
            {
                model.allTax = (long)(int.Parse(row["allTax"].ToString()));
            }
            if (row["registerDate"] != null && row["registerDate"].ToString() != "")
            {
                // The date goes through its default text form under the current culture. That form
                // carries no fractions of a second, so those are lost.
                model.registerDate = DateTime.Parse(row["registerDate"].ToString());
            }
            // freezeState follows the same '1'/'true' rule as authority, and an empty value leaves
            // the default.
            if (row["freezeState"] != null)
            {
                if ((row["freezeState"].ToString() != ""))
                {
                    if ((row["freezeState"].ToString() == "1")||(row["freezeState"].ToString().ToLower() == "true"))
                    {
                        model.freezeState = true;
                    }
                    else
                    {
                        model.freezeState = false;
                    }
                }
            }
            // ProxyLevel and belongsAgent are set only when their text is non-empty; otherwise the
            // model keeps its int default.
            if (row["ProxyLevel"] != null)
            {
                if (row["ProxyLevel"].ToString() != "")
                {
                    model.ProxyLevel = int.Parse(row["ProxyLevel"].ToString());
                }
            }
            // Text columns are copied with ToString(), so a NULL becomes an empty string rather
            // than null.
            if (row["name"] != null)
            {
                model.name = row["name"].ToString();
            }
            if (row["account"] != null)
            {
                model.account = row["account"].ToString();
            }
            if (row["password"] != null)
            {
                model.password = row["password"].ToString();
            }
            if (row["phone"] != null)
            {
                model.phone = row["phone"].ToString();
            }
            if (row["qq"] != null)
            {
                model.qq = row["qq"].ToString();
            }
            // belongsAgent holds the parent proxy's ID, which is the link the direct-child queries
            // in IsDirectLowerProxy and GetProxyStat follow.
            if (row["belongsAgent"] != null)
            {
                if (row["belongsAgent"].ToString() != "")
                {
                    model.belongsAgent = int.Parse(row["belongsAgent"].ToString());
                }
            }
            if (row["totalUpScore"] != null && row["totalUpScore"].ToString() != "")
            {
                model.totalUpScore = long.Parse(row["totalUpScore"].ToString());
            }
            if (row["totalDownScore"] != null && row["totalDownScore"].ToString() != "")
            {
                model.totalDownScore = long.Parse(row["totalDownScore"].ToString());
            }
            if (row["members"] != null && row["members"].ToString() != "")
            {
                model.members = int.Parse(row["members"].ToString());
            }
            // isOnLine uses the same '1'/'true' text rule as the other flags.
            if (row["isOnLine"] != null)
            {
                if ((row["isOnLine"].ToString() != ""))
                {
                    if ((row["isOnLine"].ToString() == "1") || (row["isOnLine"].ToString().ToLower() == "true"))
                    {
                        model.isOnLine = true;
                    }
                    else
                    {
                        model.isOnLine = false;
                    }
                }
            }
            if (row["activeMembers"] != null && row["activeMembers"].ToString() != "")
            {
                model.activeMembers = int.Parse(row["activeMembers"].ToString());
            }
            // assignProportion and ProfitProportion are the last columns mapped. BankPassword is
            // not mapped here, unlike in ReaderBind.
            if (row["assignProportion"] != null && row["assignProportion"].ToString() != "")
                model.assignProportion = int.Parse(row["assignProportion"].ToString());
            if (row["ProfitProportion"] != null && row["ProfitProportion"].ToString() != "")
                model.ProfitProportion = int.Parse(row["ProfitProportion"].ToString());
            return model;
        }
        /// <summary>
        /// read实体数据
        /// </summary>
        public ObteVel.Model.ProxyInfo ReaderBind(IDataReader dataReader)
        {
            // Maps the reader's current row into a new model. The caller must already have called
            // Read(), and the reader is neither advanced nor closed here. Every column named below
            // must be present in the result set.
            ObteVel.Model.ProxyInfo model = new ObteVel.Model.ProxyInfo();
            object ojb;
            // Numeric columns skip DBNull and otherwise go through Convert, so any numeric
            // database type whose value fits the target type converts.
            ojb = dataReader["score"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.score = Convert.ToInt64(ojb);
            }
            ojb = dataReader["activeMembers"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.activeMembers = Convert.ToInt32(ojb);
            }
            ojb = dataReader["ProfitProportion"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ProfitProportion = Convert.ToInt32(ojb);
            }
            // ProxyID is read like the other ints; a DBNull leaves it at 0.
            ojb = dataReader["ProxyID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ProxyID = Convert.ToInt32(ojb);
            }
            ojb = dataReader["belongsAgent"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.belongsAgent = Convert.ToInt32(ojb);
            }
            ojb = dataReader["ProxyLevel"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ProxyLevel = Convert.ToInt32(ojb);
            }
            ojb = dataReader["authority"];
            // authority is unboxed directly, so the column must arrive as a boolean (bit) value.
            // An integer column would throw InvalidCastException here, whereas DataRowToModel
            // accepts '1' text.
            if (ojb != null)
            {
                if (ojb != DBNull.Value)
                {
                    model.authority = (bool)ojb;
                }
            }
            ojb = dataReader["totalUpScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.totalUpScore = Convert.ToInt64(ojb);
            }
            ojb = dataReader["totalDownScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.totalDownScore = Convert.ToInt64(ojb);
            }
            // String columns are read without a DBNull test; ToString() on DBNull yields an empty
            // string, so NULL text becomes "".
            model.phone = dataReader["phone"].ToString();
            model.qq = dataReader["qq"].ToString();
            model.account = dataReader["account"].ToString();
            model.name = dataReader["name"].ToString();
            model.password = dataReader["password"].ToString();
            // bankPassword is mapped only on this reader path.
            model.BankPassword = dataReader["bankPassword"].ToString();
            ojb = dataReader["assignProportion"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.assignProportion = Convert.ToInt32(ojb);
            }
            ojb = dataReader["allTax"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.allTax = Convert.ToInt64(ojb);
            }
            ojb = dataReader["tmpTax"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.tmpTax = Convert.ToInt64(ojb);
            }
            // isOnLine and freezeState are unboxed as bool, with the same column-type requirement
            // as authority.
            ojb = dataReader["isOnLine"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.isOnLine = (bool)ojb;
            }
            ojb = dataReader["members"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.members = Convert.ToInt32(ojb);
            }
            ojb = dataReader["registerDate"];
            if (ojb != null && ojb != DBNull.Value)
            {
                // registerDate is unboxed as DateTime, so the column must hold a date type, not
                // text.
                model.registerDate = (DateTime)ojb;
            }
            ojb = dataReader["freezeState"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.freezeState = (bool)ojb;
            }
            return model;
        }

        /// <summary>
        /// Sums ScoreChangeRecord.changeScore for one proxy and returns one entry per distinct
        /// (operate, type) pair. Only ChangeScore, Operate and Type are filled, and a proxy with no
        /// records gives an empty list.
        /// </summary>
        public List<ObteVel.Model.ScoreChangeRecord> GetTotalScoreByOperate(int proxyId)
        {
            // proxyId is an int, so it is appended to the SQL text as its decimal digits.
            var sql = "select sum(changeScore) as changeScore,operate,type from ScoreChangeRecord where proxyId = " + proxyId + " group by operate,type";
            Database db = DatabaseFactory.CreateDatabase();
            using (var rd = db.ExecuteReader(System.Data.CommandType.Text, sql))
            {
                var list = new List<ObteVel.Model.ScoreChangeRecord>();
                while (rd.Read())
                {
                    var model = new ObteVel.Model.ScoreChangeRecord();
                    // Each value is converted through its string form. A group whose changeScore
                    // values are all NULL sums to NULL, which turns into an empty string and makes
                    // Convert.ToInt64 throw.
                    model.ChangeScore = Convert.ToInt64(rd["changeScore"].ToString());
                    model.Operate = Convert.ToInt32(rd["operate"].ToString());
                    model.Type = Convert.ToInt32(rd["type"].ToString());
                    list.Add(model);
                }
                // The list is returned from inside the using block, and the reader is disposed as
                // the method exits.
                return list;
            }
        }
        /// <summary>
        /// 获取代理货币交易记录
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <param name="operate">是否只统计上分和下分</param>
        /// <param name="startIndex">开始</param>
        /// <param name="endIndex">结束</param>
        /// <returns>DataSet</returns>
        public DataSet GetOperatorScoreList(int proxyId, bool operate, int startIndex, int endIndex, short doCount = 0, short searType = 0, string orderByStr = null)
        {
             // searType 0 selects USP_FindProxyOperateRecord and any other value selects
             // USP_FindMemberWinLostByProxy. Both receive exactly the same parameters, and
             // searType itself is not sent.
             Database db = DatabaseFactory.CreateDatabase();
             DbCommand dbCommand;
             if (searType == 0)
             {
                 dbCommand = db.GetStoredProcCommand("USP_FindProxyOperateRecord");
             }
             else
             {
                 dbCommand = db.GetStoredProcCommand("USP_FindMemberWinLostByProxy");
             }
             db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
             // operate is bound as a Boolean, while doCount goes as Int16 and the order text as a
             // plain string.
             db.AddInParameter(dbCommand, "@operate", DbType.Boolean, operate);
             db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
             db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
             db.AddInParameter(dbCommand, "@doCount", DbType.Int16, doCount);
             db.AddInParameter(dbCommand, "@OrderByStr", DbType.String, orderByStr);
             // The DataSet is returned exactly as the chosen procedure produced it, with however
             // many tables it emits.
             return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 获取代理收取会员红利记录
        /// </summary>
        /// <param name="belongsAgent">所属代理ID（该代理属于本级代理）</param>
        /// <param name="proxyId">会员ID，如果 memberId为空，则查所属代理为'proxyId'的会员收取红利的总和。如果' memberId'不为空，则
        /// 查找该会员的收取代理红利的详细列表</param>
        /// <param name="startTime">起始时间</param>
        /// <param name="EndTime">截止时间</param>
        /// <param name="isSummary">是否是统计：true统计，false取记录</param>
        /// <param name="startIndex">开始</param>
        /// <param name="endIndex">结束</param>
        /// <param name="doCount">是否计算总数</param>
        public DataSet GetSendBonusDetail(int belongsAgent, int? proxyId, DateTime? startTime, DateTime? EndTime, bool isSummary,int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            // Forwards every filter unchanged to USP_FindDayWaterBettingResult. proxyId, startTime
            // and EndTime are nullable, so callers can leave them unset.
            Database  db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            dbCommand = db.GetStoredProcCommand("USP_FindDayWaterBettingResult");

            db.AddInParameter(dbCommand, "@belongsAgent", DbType.Int32, belongsAgent);
            db.AddInParameter(dbCommand, "@ProxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "@startTime", DbType.DateTime, startTime);
            db.AddInParameter(dbCommand, "@EndTime", DbType.DateTime, EndTime);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int16, doCount);
            // isSummary is bound as a Boolean alongside the paging values startIndex, endIndex and
            // doCount.
            db.AddInParameter(dbCommand, "@isSummary", DbType.Boolean, isSummary);
            db.AddInParameter(dbCommand, "@OrderByStr", DbType.String, orderByStr);

            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Runs one batch procedure chosen by execType. 0 runs USP_DealWaterDataToProxy_Plan and
        /// any other value runs USP_DealMemberScore_Plan. Nothing is returned, so failures surface
        /// only as exceptions from ExecuteNonQuery.
        /// </summary>
        public void ExecPlan(int execType = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            if (execType == 0)
            {
                // The 0 branch runs its own command and returns early, so the shared
                // ExecuteNonQuery below is reached only by the other branch.
                var getWaterDataCmd = db.GetStoredProcCommand("USP_DealWaterDataToProxy_Plan");
                db.ExecuteNonQuery(getWaterDataCmd);
                return;
            }
            else
            {
                dbCommand = db.GetStoredProcCommand("USP_DealMemberScore_Plan");
            }
            db.ExecuteNonQuery(dbCommand);
        }
        /// <summary>
        /// 得到代理统计信息
        /// </summary>
        /// <param name="proxyId">代理ID</param>
        /// <param name="lowerProxyAccount">下级代理账号</param>
        /// <param name="lowerProxyId">下级代理ID</param>
        /// <param name="nullity">代理账号状态</param>
        /// <param name="parentProxyId">上级代理ID，大于0时只统计它的直属下级</param>
        /// <param name="parentAccount">上级代理账号，不为空时只统计它的直属下级</param>
        /// <returns>DataSet</returns>
        public DataSet GetProxyStat(int proxyId, string lowerProxyAccount, int lowerProxyId,short nullity, int parentProxyId = -1, string parentAccount = null)
        {
            // Works in two steps. USP_GetProxyStat first returns the rows whose ProxyID values are
            // collected, and then an aggregate over vProxyPlayerTax is built from the optional
            // filters and always limited to those IDs. The filters combine with AND.
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetStoredProcCommand("USP_GetProxyStat");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
            // Only the ProxyID column of the first table is used; any other columns or tables the
            // procedure returns are ignored.
            var data = db.ExecuteDataSet(dbCommand).Tables[0];
            List<int> proxyIds = new List<int>();
            foreach (DataRow row in data.Rows)
            {
                proxyIds.Add(int.Parse(row["ProxyID"].ToString()));
            }
            StringBuilder cmdText = new StringBuilder();
            // 'where 1=1' lets every later filter begin with ' and ', whichever filters are
            // present.
            cmdText.Append("select sum(totalScore) as totalScore,sum(totalMembers) as totalMembers from vProxyPlayerTax where 1=1 ");
            if (!string.IsNullOrWhiteSpace(lowerProxyAccount))
            {
                cmdText.Append(" and Account=@lowerProxy ");
            }
            // lowerProxyId, nullity and parentProxyId are ints and are written into the text as
            // digits. lowerProxyId of 0 or less, nullity -1 and parentProxyId of 0 or less add no
            // filter.
            if (lowerProxyId > 0)
            {
                cmdText.AppendFormat(" and ProxyId={0} ", lowerProxyId);
            }
            if (nullity != -1)
                cmdText.AppendFormat(" and nullity={0}", nullity);
            if (parentProxyId > 0)
            {
                // Restricts the result to direct children of parentProxyId, that is, proxies whose
                // belongsAgent equals it.
                cmdText.AppendFormat(" and ProxyId in (select ProxyID from Proxy where belongsAgent={0})", parentProxyId);
            }
            if (!string.IsNullOrWhiteSpace(parentAccount))
            {
                // Same direct-child restriction, but the parent is found by joining Proxy to
                // itself on belongsAgent and matching the parent's account.
                cmdText.Append(" and ProxyId in (select c.ProxyID from Proxy c join Proxy a on a.ProxyID=c.belongsAgent where a.account=@parentAccount)");
            }
            // Appends the collected IDs as a comma list. With IDs 3, 5 and 8 this adds ' and
            // proxyId in(3,5,8)'.
            cmdText.Append(string.Format(" and proxyId in({0})", string.Join(",", proxyIds.ToArray())));

            // A new text command replaces the procedure command in dbCommand, so its parameters
            // can only be added after this point. @lowerProxy and @parentAccount are bound under
            // the same tests that wrote them into the text, so each placeholder gets a value.
            dbCommand = db.GetSqlStringCommand(cmdText.ToString());
            if (!string.IsNullOrWhiteSpace(lowerProxyAccount))
            {
                db.AddInParameter(dbCommand, "@lowerProxy", DbType.String, lowerProxyAccount);
            }
            if (lowerProxyId > 0)
            {
                db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, lowerProxyId);
            }
            if (nullity != -1)
            {
                db.AddInParameter(dbCommand, "@nullity", DbType.Int16, nullity);
            }
            if (!string.IsNullOrWhiteSpace(parentAccount))
            {
                db.AddInParameter(dbCommand, "@parentAccount", DbType.String, parentAccount);
            }
            // The result is a single row holding the two sums, totalScore and totalMembers.
            return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 获取游戏房间控制
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet GetGameRoomControl(int? serverID = null)
        {
            // Lists Proxy_GameRoomControl rows with their room names. The left join keeps control
            // rows that have no match in the filtered GameRoomInfo subquery, and those rows carry
            // a NULL ServerName.
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select nullity,maxDeposit,minDeposit,kindID,GameLevel,ControlVal,c.ServerName from Proxy_GameRoomControl p left join ");
            // The subquery keeps room names for only one DataBaseName value before the join.
            strSql.Append("(select ServerID,ServerName from GameRoomInfo where DataBaseName='renvatrouserdb' ");
            strSql.Append(") as c on p.roomID=c.ServerID ");
            // A null or non-positive serverID returns every control row. A positive one adds the
            // roomId filter, and the same test decides whether @roomId is bound.
            if (serverID.HasValue && serverID.Value > 0)
            {
                strSql.Append(" where roomId=@roomId");
            }
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());

            if (serverID.HasValue && serverID.Value > 0)
            {
                db.AddInParameter(dbCommand, "@roomId", DbType.Int32, serverID);
            }
            return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 获取代理账号信息
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="ip">登录Ip</param>
        /// <param name="result">返回状态值(只有结果为0登录成功)
        /// 0:sucess登录成功
        /// 2:不存在
        /// 3:密码错误
        /// 4:账号被冻结
        /// 5:账号没有登录代理统计后台的权限
        /// </param>
        /// <returns>账号信息实体类</returns>
        public ObteVel.Model.ProxyInfo ProxyLogin(string username, string password, string ip, out int result)
        {
            // Calls USP_MBProxyLogin, which returns a row set and also sets a RETURN code. The
            // first row, if there is one, becomes the model, and the code goes to result.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_MBProxyLogin");
            db.AddInParameter(dbCommand, "@username", DbType.String, username);
            db.AddInParameter(dbCommand, "@password", DbType.String, password);
            db.AddInParameter(dbCommand, "@ip", DbType.String, ip);
            // The RETURN slot is typed Int32 here, so codes of any int size come back unchanged.
            db.AddParameter(dbCommand, "@result", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            ObteVel.Model.ProxyInfo model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                try
                {
                    // Only the first row is mapped. When the procedure returns no row, the model
                    // stays null while result still carries the code.
                    if (dataReader.Read())
                    {
                        model = ReaderBind(dataReader);

                    }
                } finally {
                    if (dataReader != null)
                        dataReader.Dispose();
                }
            }
            // Return values of a command run as a reader are filled in only after the reader is
            // closed, so the code is read once the using block has disposed it.
            result = Convert.ToInt32(db.GetParameterValue(dbCommand, "@result").ToString());
            return model;
        }
        /// <summary>
        /// 得到代理信息
        /// </summary>
        /// <param name="username">代理账号</param>
        /// <param name="password">Md5登录密码</param>
        /// <returns>代理信息实体</returns>
        public ObteVel.Model.ProxyInfo GetModel(string username, string password)
        {
            // Looks up a proxy by account and stored password together. The password is compared
            // exactly as passed, with no hashing done here, and the method returns null when
            // nothing matches.
            StringBuilder strSql = new StringBuilder();
            ObteVel.Model.ProxyInfo model=null;
            strSql.Append("select *  from Proxy ");
            strSql.Append(" where Account=@username and password=@password limit 1");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "username", DbType.String, username);
            db.AddInParameter(dbCommand, "password", DbType.String, password);
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                try
                {
                    // Only the first matching row is mapped through ReaderBind.
                    if (dataReader.Read())
                    {
                        model = ReaderBind(dataReader);
                    }
                }
                finally
                {
                    if (dataReader != null)
                        dataReader.Dispose();
                }
                // model is returned from inside the using block; the reader is disposed on the way
                // out, after its values have been copied.
                return model;
            }
        }

        /// <summary>
        /// 代理货币转账操作
        /// </summary>
        /// <param name="Sender">货币出让方ID</param>
        /// <param name="Receiver">货币接受方ID</param>
        /// <param name="Amount">转账货币数量</param>
        /// <param name="IP">转账操作IP</param>
        public int TransProxyScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            // Moves Amount between two proxies inside USP_TransToProxy and returns that
            // procedure's RETURN code, read through the slot named @isOK.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_TransToProxy");
                db.AddInParameter(dbCommand, "@Sender", DbType.Int32, Sender);
                db.AddInParameter(dbCommand, "@Receiver", DbType.Int32, Receiver);
                // Amount is bound as Int64 to match its long type, so the full long range reaches
                // the procedure.
                db.AddInParameter(dbCommand, "@Amount", DbType.Int64, Amount);
                db.AddInParameter(dbCommand, "@IP", DbType.String, IP);
                db.AddInParameter(dbCommand, "@handlerUserAccount", DbType.String, handlerUserAccount);
                db.AddParameter(dbCommand, "@isOK", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
                db.ExecuteNonQuery(dbCommand);
                // The code is read only after ExecuteNonQuery has finished, when ADO.NET has
                // filled the RETURN slot.
                return Convert.ToInt32(db.GetParameterValue(dbCommand, "@isOK").ToString());
        }
        /// <summary>
        /// 按条件查询获取代理列表信息
        /// </summary>
        /// <param name="proxyID">代理ID</param>
        /// <param name="subProxyName">代理账号</param>
        /// <param name="subProxyID">代理ID</param>
        /// <param name="startIndex">开始</param>
        /// <param name="endIndex">结果</param>
        public DataSet GetProxyList(int proxyID, string subProxyName, int subProxyID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null, int nullity = -1, int parentProxyId = -1, string parentAccount = null)
        {
            // Pure pass-through to USP_FindProxyList. The -1 defaults for nullity and
            // parentProxyId are the same values GetProxyStat treats as no filter here, and they
            // are sent as given.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;

            dbCommand = db.GetStoredProcCommand("USP_FindProxyList");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyID);
            db.AddInParameter(dbCommand, "@subProxyName", DbType.String, subProxyName);
            db.AddInParameter(dbCommand, "@subProxyId", DbType.Int32, subProxyID);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int16, doCount);
            db.AddInParameter(dbCommand, "@OrderByStr", DbType.String, orderByStr);
            // nullity is an int argument but is bound as Int16, so its value must fit that range.
            db.AddInParameter(dbCommand, "@nullity", DbType.Int16, nullity);
            db.AddInParameter(dbCommand, "@parentProxyId", DbType.Int32, parentProxyId);
            db.AddInParameter(dbCommand, "@parentAccount", DbType.String, parentAccount);
                                  
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 给代理发送红利
        /// </summary>
        /// <param name="Sender">发送方代理（管理员账户）ID</param>
        /// <param name="Receiver">被发放方代理ID</param>
        /// <param name="IP">操作IP</param>
        /// <returns>返回成功和递归层级数（大于0为正常情况）</returns>
        public int SendBonus(int Sender, int Receiver, string IP)
        {
            // Runs USP_SendProxyBonus for one sender/receiver pair and returns its RETURN code,
            // read from @isOK.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            dbCommand = db.GetStoredProcCommand("USP_SendProxyBonus");
            db.AddInParameter(dbCommand, "@Sender", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "@Receiver", DbType.Int32, Receiver);
            db.AddInParameter(dbCommand, "@IP", DbType.String, IP);
            db.AddParameter(dbCommand, "@isOK", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@isOK").ToString());
        }
        /// <summary>
        /// 冻结级联代理操作
        /// </summary>
        /// <param name="ProxyID">冻结代理ID</param>
        /// <param name="SubProxyID">冻结代理ID中含有的下属代理账号Id</param>
        /// <param name="Operate">操作类型，0冻结，1解冻</param>
        /// <param name="IP">执行冻结操作IP</param>
        /// <returns>返回执行结果，等于0成功</returns>
        public int FreezeProxy(int ProxyID, int SubProxyID, int Operate, string IP)
        {
            // Runs USP_CtrlProxyFreeze with both the operating proxy and the target and returns
            // its RETURN code. The change is made by the procedure, unlike in SetProxyFreezeState
            // further down.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            
            
            dbCommand = db.GetStoredProcCommand("USP_CtrlProxyFreeze");
            db.AddInParameter(dbCommand, "@ProxyID", DbType.Int32, ProxyID);
            db.AddInParameter(dbCommand, "@SubProxyId", DbType.Int32, SubProxyID);
            db.AddInParameter(dbCommand, "@Operate", DbType.Int32, Operate);
            db.AddInParameter(dbCommand, "@IP", DbType.String, IP);
            // The RETURN slot is typed Int16 and read with Convert.ToInt16 before widening to int,
            // so codes must fit -32768..32767.
            db.AddParameter(dbCommand, "@isOK", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "@isOK").ToString());
        }
        /// <summary>
        /// 获取代理概览统计
        /// </summary>
        /// <param name="ProxyId">代理Id</param>
        /// <param name="modelType">统计模式，0是按周，1按月,2按年</param>
        /// <returns>数据集</returns>
        public DataSet GetProxyStatics(int ProxyId, int modelType = 0)
        {
            // Pass-through to USP_DealProxyOutlook; modelType defaults to 0 when omitted.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            dbCommand = db.GetStoredProcCommand("USP_DealProxyOutlook");
            db.AddInParameter( dbCommand, "@ProxyId", DbType.Int32, ProxyId);
            db.AddInParameter(dbCommand, "@modelType", DbType.Int32, modelType);
            return db.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// 按订单号操作订单状态
        /// </summary>
        /// <param name="OperatorId">操作人ID，与订单表的 customerId对应</param>
        /// <param name="OrderId">订单ID</param>
        /// <param name="OrderStatus">操作状态</param>
        /// <param name="CancelRemark">操作取消原因</param>
        /// <param name="IP">操作取消操作时的IP</param>
        /// <param name="OperatorType">操作人类型，1会员，2代理</param>
        public int DealWithPayOrder(int OperatorId, int OrderId, int OrderStatus, string CancelRemark, string IP, string handlerUserAccount, short OperatorType = 1)
        {
            // Passes the order change to USP_UpdatePayOrder and returns its RETURN code through
            // the same Int16 conversion as FreezeProxy. OperatorType defaults to 1 when omitted.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_UpdatePayOrder");
            db.AddInParameter(dbCommand, "@OperatorId", DbType.Int32, OperatorId);
            db.AddInParameter(dbCommand, "@OperatorType", DbType.Int16, OperatorType);
            db.AddInParameter(dbCommand, "@OrderId", DbType.Int32, OrderId);
            db.AddInParameter(dbCommand, "@OrderStatus", DbType.Int32, OrderStatus);
            db.AddInParameter(dbCommand, "@CancelRemark", DbType.String, CancelRemark);
            db.AddInParameter(dbCommand, "@IP", DbType.String, IP);
            // handlerUserAccount is sent along with the order values.
            db.AddInParameter(dbCommand, "@handlerUserAccount", DbType.String, handlerUserAccount);
            db.AddParameter(dbCommand, "@isOK", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "@isOK").ToString());
        }

        /// <summary>
        /// 获取代理级别
        /// </summary>
        public DataSet GetProxyLevel()
        {
            // Returns every ProxyLevel row and column in one table. There is no ORDER BY, so row
            // order is whatever the database returns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from ProxyLevel");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 获取代理级别最大编号
        /// </summary>
        public int GetMaxProxyLevel()
        {
            // Returns the highest ProxyLevel.id, or 0 when the table is empty, because max() then
            // yields one DBNull row that the test below skips. With ids 1, 2 and 4 it returns 4.
            int result = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select max(id) as id from ProxyLevel");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            using (var dr = db.ExecuteReader(dbCommand))
            {
                // Both conditions are needed: Read() positions the reader on the row, and the
                // DBNull check covers the empty-table case.
                if (dr.Read() && dr["id"] != DBNull.Value)
                {
                    result = Convert.ToInt32(dr["id"].ToString());
                }
            }
            return result;
        }
        /// <summary>
        /// 通过代理级别Id获取级别名称
        /// </summary>
        /// <param name="levelId">级别Id</param>
        /// <returns>级别名称</returns>
        public string GetProxyLevelNameById(int levelId)
        {
            // Returns the level name for an id, or an empty string when no row matches. A NULL
            // name also becomes an empty string through ToString().
            string result = string.Empty;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select proxyLevelName from ProxyLevel");
            strSql.Append(" where id=@id");
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "id", DbType.Int32, levelId);
            using (var dr = db.ExecuteReader(dbCommand))
            {
                if (dr != null && dr.Read())
                {
                    result = dr["proxyLevelName"].ToString();
                }
            }
            return result;
        }
        /// <summary>
        /// 添加代理等级
        /// </summary>
        /// <param name="proxyId">代理账号</param>
        /// <returns>是否添加成功</returns>
        public bool AddProxyLevel(int proxyId)
        {
            // Runs USP_AddProxyLevel for the proxy. Any failure leaves as an exception, so the
            // method either returns true or throws; it never returns false.
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetStoredProcCommand("USP_AddProxyLevel");
                db.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, proxyId);
                db.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 更新代理等级名称
        /// </summary>
        /// <param name="userid">操作用户</param>
        /// <param name="id">代理编号</param>
        /// <param name="levelName">代理编号</param>
        /// <returns>是否修改成功</returns>
        public bool UpdateProxyLevel(int userid, int id, string levelName)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                var dbCommand = db.GetStoredProcCommand("USP_UpdateProxyLevelName");
                // The userid argument is bound to @ProxyId, and id selects the level whose name
                // changes.
                db.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, userid);
                db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                db.AddInParameter(dbCommand, "@levelName", DbType.String, levelName);
                db.ExecuteNonQuery(dbCommand);
                // true only means the procedure ran without an exception; it does not report how
                // many rows changed.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据代理编号删除代理等级
        /// </summary>
        public bool DeleteProxyLevel(int userid, int id)
        {
            try
            {
                // Same return-true-or-throw pattern: id names the level and userid is bound to
                // @ProxyId.
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetStoredProcCommand("USP_DeleteProxyLevel");
                db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                db.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, userid);
                db.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// 代理红利一览
        /// </summary>
        /// <param name="proxyId">代理编号</param>
        /// <param name="startDate">起始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="searchProxyId">查询代理编号</param>
        /// <param name="proxyAccount">查询代理账号</param>
        /// <param name="handleType">处理类型</param>
        /// <param name="startIndex">开始</param>
        /// <param name="endIndex">结果</param>
        /// <param name="doCount">统计条数或者数据条数</param>
        /// <param name="orderByStr">排序语句</param>
        /// <returns>数据集</returns>
        public DataSet GetProxyProfitList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType,
                                        int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            // Forwards every filter unchanged to USP_FindProxyDividendList. doCount is bound as
            // Int32 here, whereas GetProxyList and GetOperatorScoreList send it as Int16.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_FindProxyDividendList");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
            // The nullable dates are bound as they are, so a caller can leave either end of the
            // range unset.
            db.AddInParameter(dbCommand, "@startDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "@endDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "@searchProxyId", DbType.Int32, searchProxyId);
            db.AddInParameter(dbCommand, "@proxyAccount", DbType.String, proxyAccount);
            db.AddInParameter(dbCommand, "@handleType", DbType.Int32, handleType);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int32, doCount);
            db.AddInParameter(dbCommand, "@OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 会员输赢转账统计
        /// </summary>
        /// <param name="proxyId">代理编号</param>
        /// <param name="startDate">起始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="searchProxyId">查询代理编号</param>
        /// <param name="proxyAccount">查询代理账号</param>
        /// <param name="handleType">处理类型</param>
        /// <param name="startIndex">开始</param>
        /// <param name="endIndex">结果</param>
        /// <param name="searchType">查询类型，为空</param>
        /// <param name="doCount">统计条数或者数据条数</param>
        /// <param name="orderByStr">排序语句</param>
        /// <returns>数据集</returns>
        public DataSet GetMemberWinLostScoreList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType,
                                        int startIndex, int endIndex, int doCount = 0, int searchType = -1, string orderByStr = null)
        {
            // Sends the same parameter set as GetProxyProfitList, plus searchType (default -1), to
            // USP_FindMemberScoreStatics.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("USP_FindMemberScoreStatics");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "@startDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "@endDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "@searchProxyId", DbType.Int32, searchProxyId);
            db.AddInParameter(dbCommand, "@proxyAccount", DbType.String, proxyAccount);
            db.AddInParameter(dbCommand, "@handleType", DbType.Int32, handleType);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int32, doCount);
            db.AddInParameter(dbCommand, "@searchType", DbType.Int32,searchType);
            db.AddInParameter(dbCommand, "@OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 获取红利类型内容
        /// </summary>
        public DataSet GetOperateTypeList()
        {
            // Returns the whole OperateType table, unfiltered and unordered.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from OperateType");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            return db.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 添加跑马灯
        /// </summary>
        /// <param name="marquee">跑马灯信息</param>
        public void SendMarquee(Marquee marquee)
        {
            try
            {
                // Runs USP_SendProxyMarquee with the marquee's fields. The scalar result is
                // discarded, and any error reaches the caller as an exception.
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetStoredProcCommand("USP_SendProxyMarquee");
                // marquee must not be null, because its properties are read while binding, before
                // anything reaches the database.
                db.AddInParameter(dbCommand, "@mtype", DbType.Int16, marquee.MType);
                db.AddInParameter(dbCommand, "@content", DbType.String, marquee.Content);
                db.AddInParameter(dbCommand, "@sendCounts", DbType.Int32, marquee.SendCounts);
                db.AddInParameter(dbCommand, "@createUserId", DbType.Int32, marquee.CreateUserId);
                db.AddInParameter(dbCommand, "@ip", DbType.String, marquee.Ip);
                db.ExecuteScalar(dbCommand);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetMarqueeList(int userId, DateTime? startTime, DateTime? endTime, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            // Builds one SQL text with ROW_NUMBER paging over this user's ProxyMarqueeMsg rows.
            // doCount 1 returns only a count; 0 returns rows whose RowId lies in
            // startIndex..endIndex inclusive; any other value returns every matching row without
            // paging.
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder sql = new StringBuilder();

            if (doCount == 1)
                sql.Append("select count(0) ");
            else
                sql.Append("select * ");
            sql.Append("from ( ");
            // A caller's order is used only when it consists solely of word characters, spaces,
            // commas, dots and square brackets, because it is inserted into the text. For example
            // 'createtime asc, id' is used, while 'len(content)' fails on its parentheses and
            // falls back to createtime desc.
            if (!string.IsNullOrWhiteSpace(orderByStr) && Regex.IsMatch(orderByStr, @"^[\w\s,\.\[\]]+$"))
                sql.AppendFormat("select row_number() over(order by {0})RowId, ", orderByStr);
            else
                sql.Append("select row_number() over(order by createtime desc)RowId, ");
            // createUserId is always filtered, so @createUserId is bound unconditionally further
            // down.
            sql.Append("ProxyMarqueeMsg.* from ProxyMarqueeMsg where createUserId=@createUserId ");
            // Both time bounds are inclusive. Each one is written into the text only when it has a
            // value and is bound under the same test.
            if (startTime.HasValue)
                sql.Append("and   createtime>=@starttime ");
            if (endTime.HasValue)
                sql.Append("and createtime<=@endtime ");
            sql.Append(") as A ");
            // ROW_NUMBER starts at 1 and BETWEEN includes both ends, so the first page of 10 is
            // startIndex 1 and endIndex 10.
            if (doCount == 0)
                sql.Append("where RowId between @startIndex and @endIndex");
            var dbCommand = db.GetSqlStringCommand(sql.ToString());
            if (startTime.HasValue)
                db.AddInParameter(dbCommand, "@starttime", DbType.DateTime, startTime.Value);
            if (endTime.HasValue)
                db.AddInParameter(dbCommand, "@endtime", DbType.DateTime, endTime.Value);
            // The paging parameters are bound only when the BETWEEN clause was written, keeping
            // the text and the parameter list in step.
            if (doCount == 0)
            {
                db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
                db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            }
            db.AddInParameter(dbCommand, "@createUserId", DbType.Int32, userId);
            return db.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// 是否可以修改该代理（被修改代理必须是操作代理的直属下级代理）
        /// </summary>
        /// <param name="ProxyID">操作代理ID</param>
        /// <param name="SubProxyID">被修改代理ID</param>
        /// <returns>是直属下级返回true，否则返回false</returns>
        public bool IsDirectLowerProxy(int ProxyID, int SubProxyID)
        {
            // Returns true only when SubProxyID's belongsAgent equals ProxyID. A grandchild, the
            // proxy itself or an unknown ID gives false; for example, proxy 9 with belongsAgent 5
            // is a direct child of 5 but not of 5's parent.
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Proxy");
            strSql.Append(" where ProxyID=@SubProxyID and belongsAgent=@ProxyID");
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "SubProxyID", DbType.Int32, SubProxyID);
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            object obj = db.ExecuteScalar(dbCommand);
            if (Object.Equals(obj, DBNull.Value) || obj == null)
            {
                return false;
            }
            // A count above zero gives true, and a duplicated matching row would still give true.
            return int.Parse(obj.ToString()) > 0;
        }

        /// <summary>
        /// 该代理是否是操作代理自身或其下级（含各级下级）代理
        /// </summary>
        /// <param name="ProxyID">操作代理ID</param>
        /// <param name="LowerProxyID">被查看代理ID</param>
        /// <returns>是自身或下级返回true，否则返回false</returns>
        public bool IsLowerProxy(int ProxyID, int LowerProxyID)
        {
            // Counts rows in vProxyLowerUsers that pair ProxyId with LowerUserId; any count above
            // zero gives true.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand("select count(1) from vProxyLowerUsers where ProxyId=@ProxyID and LowerUserId=@LowerProxyID");
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            db.AddInParameter(dbCommand, "LowerProxyID", DbType.Int32, LowerProxyID);
            // count(1) always returns one row, so the scalar converts directly without a DBNull
            // check.
            return Convert.ToInt32(db.ExecuteScalar(dbCommand)) > 0;
        }

        /// <summary>
        /// 按代理ID获取代理授权信息
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <returns>数据集：每个开关一行（按SwitchID排序），每行都带代理的ProxyID,kz,Authority,freezeState；m_bool为该行开关的值。代理不存在时没有行</returns>
        public DataSet GetProxyAuthorization(int ProxyID)
        {
            // Proxy and ProxySwitch are listed without a join condition, so every ProxySwitch row
            // is paired with the one matched proxy and its columns repeat on each row. With three
            // switch rows the result has three rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.ProxyID,p.kz,p.Authority,p.freezeState,s.SwitchID,s.m_bool");
            strSql.Append(" from Proxy p,ProxySwitch s");
            strSql.Append(" where p.ProxyID=@ProxyID");
            strSql.Append(" order by s.SwitchID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 按代理账号获取代理授权信息
        /// </summary>
        /// <param name="Account">代理账号</param>
        /// <returns>数据集：每个开关一行（按SwitchID排序），每行都带代理的ProxyID,kz,Authority,freezeState；m_bool为该行开关的值。代理不存在时没有行</returns>
        public DataSet GetProxyAuthorization(string Account)
        {
            // Identical to the ID overload except that the proxy is chosen by Account. An account
            // held by two proxies would produce one set of switch rows for each of them.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.ProxyID,p.kz,p.Authority,p.freezeState,s.SwitchID,s.m_bool");
            strSql.Append(" from Proxy p,ProxySwitch s");
            strSql.Append(" where p.Account=@Account");
            strSql.Append(" order by s.SwitchID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "Account", DbType.String, Account);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 设置代理的控制标志kz及开关1、开关2的值
        /// </summary>
        /// <param name="kz">代理控制标志，1开 0关</param>
        /// <param name="m_bool1">开关1（SwitchID=1）的值，1开 0关</param>
        /// <param name="m_bool2">开关2（SwitchID=2）的值，1开 0关</param>
        /// <param name="ProxyID">代理ID</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxySwitches(int kz, int m_bool1, int m_bool2, int ProxyID)
        {
            // Sends three updates as one batch: kz on the given proxy, then m_bool on SwitchID 1
            // and SwitchID 2. The ProxySwitch updates have no proxy condition, so those switch
            // rows are the same ones every proxy's authorization query returns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Proxy set kz=@kz where ProxyID=@ProxyID;");
            strSql.Append("update ProxySwitch set m_bool=@m_bool1 where SwitchID=1;");
            strSql.Append("update ProxySwitch set m_bool=@m_bool2 where SwitchID=2");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "kz", DbType.Int32, kz);
            db.AddInParameter(dbCommand, "m_bool1", DbType.Int32, m_bool1);
            db.AddInParameter(dbCommand, "m_bool2", DbType.Int32, m_bool2);
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            // ExecuteNonQuery returns a single count for the whole batch, so true does not say
            // which of the three updates matched.
            int rows = db.ExecuteNonQuery(dbCommand);
            return rows > 0;
        }

        /// <summary>
        /// 冻结或解冻代理（只改本代理的freezeState）
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <param name="freezeState">1冻结 0解冻</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxyFreezeState(int ProxyID, int freezeState)
        {
            // Sets freezeState on this one row directly, with no procedure and no cascade to lower
            // proxies. false means the ID matched no row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Proxy set freezeState=@freezeState");
            strSql.Append(" where ProxyID=@ProxyID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "freezeState", DbType.Int32, freezeState);
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            int rows = db.ExecuteNonQuery(dbCommand);
            return rows > 0;
        }

        /// <summary>
        /// 授权或取消授权代理
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <param name="Authority">1授权 0取消授权</param>
        /// <returns>有更新返回true</returns>
        public bool SetProxyAuthority(int ProxyID, int Authority)
        {
            // Writes the Authority flag of one row. DataRowToModel reads it back expecting '1' or
            // 'true' text, and ReaderBind expects a boolean value.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Proxy set Authority=@Authority");
            strSql.Append(" where ProxyID=@ProxyID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "Authority", DbType.Int32, Authority);
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            int rows = db.ExecuteNonQuery(dbCommand);
            return rows > 0;
        }

        /// <summary>
        /// 修改代理登录密码
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        /// <param name="password">新密码（调用方传入的值原样写入）</param>
        /// <returns>受影响的行数，成功为1</returns>
        public int UpdatePassword(int ProxyID, string password)
        {
            // Overwrites the password column for one proxy and returns the affected-row count: 1
            // when the ID exists and 0 when it does not. The value is stored as passed, so it must
            // already be in the form GetModel(username, password) compares against.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Proxy set password=@password");
            strSql.Append(" where ProxyID=@ProxyID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "password", DbType.String, password);
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, ProxyID);
            return db.ExecuteNonQuery(dbCommand);
        }
    }
}
