/*
 * Reads and writes member records for a proxy (agent) back office of a game platform, mostly
 * through the Enterprise Library Database abstraction. Each method creates its own Database with
 * DatabaseFactory.CreateDatabase, builds one command and runs it, so no state is shared between
 * calls and they can run in any order. Simple lookups and edits use inline parameterized SQL
 * against Members, TUsers, WEALTH and zjh. Agent operations go through stored procedures and
 * report their outcome as the procedure's RETURN code. Readers are turned into models by
 * ReaderBind, ReaderBindToGameUser and ReaderBindToGameUserScore, and DataRowToModel handles rows
 * from a DataSet. A few methods splice caller-supplied SQL fragments into the text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using ObteVel.DBUtility;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace ObteVel.DAL
{
	/// <summary>
	/// 数据访问类:Members
	/// </summary>
	public class Members
    {
        #region CustomCode

        /// <summary>
        /// 获取最大编号
        /// </summary>
        public int GetMaxId()
        {
            // Returns the highest UserID now stored, not the next free one. For stored IDs 5 and 9
            // it returns 9.
            string strSql = "SELECT MAX(UserID) FROM Members";
            Database db = DatabaseFactory.CreateDatabase();
            object maxId = db.ExecuteScalar(System.Data.CommandType.Text, strSql);
            if (maxId != null && maxId != DBNull.Value)
            {
                // int.Parse works on the text of the scalar, so it accepts whatever integer type
                // the provider returns for MAX.
                return int.Parse(maxId.ToString());
            }
            // Reached when the table is empty, because MAX then yields NULL, which arrives as
            // DBNull. An empty table therefore gives the same answer, 1, as a table whose only ID
            // is 1.
            return 1;
        }

        /// <summary>
		/// 是否存在该记录
		/// </summary>
        public bool Exists(int UserID)
        {
            string strSql = "";
            // count(1) always produces one row, so the scalar is a number. Any count above zero
            // gives true, including several rows with the same UserID.
            strSql = "select count(1) from Members where UserID=@UserID";

            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);

            object obj = db.ExecuteScalar(dbCommand);
            int cmdresult = 0;
            // The null/DBNull guard leaves cmdresult at 0, so a missing scalar is read as 'no such
            // record'.
            if (obj != null && obj != DBNull.Value)
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 是否存在该用户
		/// </summary>
        public bool Exists(string username)
        {
            string strSql = "";
            Database db = DatabaseFactory.CreateDatabase();

            // This overload selects the UserID instead of a count. ExecuteScalar takes the first
            // column of the first row, so no match gives null and returns false. A match returns
            // true only when that UserID is nonzero, and if several rows share the name, only the
            // first one returned is checked.
            strSql = "SELECT UserID FROM Members  where  UserName=@username   ";
 

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "username", DbType.String, username);

            object obj = db.ExecuteScalar(dbCommand);
            int cmdresult = 0;
            if (obj != null && obj != DBNull.Value)
            {
                // The ID's text is parsed as an int, so a value outside the int range would throw
                // instead of returning.
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ObteVel.Model.Members model)
        {
            StringBuilder strSql = new StringBuilder();
            // UserID is written from the model rather than generated by the insert, so the caller
            // must supply the key.
            strSql.Append("insert into Members(");
            strSql.Append("UserID,allRebate,tmpTax,allTax,totalUpScore,totalDownScore,OtherOperator,totalWin,RecommendUserType,RecommendUserName,RecommendUserId,belongsAgent)");
            strSql.Append(" values (");
            // Each @name placeholder here is filled by the AddInParameter call of the same name
            // below. Adding a column means changing the column list, the values list and the
            // parameters together.
            strSql.Append("@UserID,@allRebate,@tmpTax,@allTax,@totalUpScore,@totalDownScore,@OtherOperator,@totalWin,@RecommendUserType,@RecommendUserName,@RecommendUserId,@belongsAgent)");
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, model.UserID);
            db.AddInParameter(dbCommand, "allRebate", DbType.Int32, model.allRebate);
            db.AddInParameter(dbCommand, "tmpTax", DbType.Int32, model.tmpTax);
            db.AddInParameter(dbCommand, "allTax", DbType.Int32, model.allTax);
            // The three score totals go as Int64, while rebate and tax values go as Int32.
            db.AddInParameter(dbCommand, "totalUpScore", DbType.Int64, model.totalUpScore);
            db.AddInParameter(dbCommand, "totalDownScore", DbType.Int64, model.totalDownScore);
            db.AddInParameter(dbCommand, "OtherOperator", DbType.String, model.OtherOperator);
            db.AddInParameter(dbCommand, "totalWin", DbType.Int64, model.totalWin);
            db.AddInParameter(dbCommand, "RecommendUserType", DbType.Int32, model.RecommendUserType);
            db.AddInParameter(dbCommand, "RecommendUserName", DbType.String, model.RecommendUserName);
            db.AddInParameter(dbCommand, "RecommendUserId", DbType.Int32, model.RecommendUserId);
            db.AddInParameter(dbCommand, "belongsAgent", DbType.Int32, model.belongsAgent);

            // ExecuteNonQuery returns the affected-row count as an int, and its text always
            // parses. The method therefore returns true whenever the insert runs without throwing;
            // a database error surfaces as an exception, not as false.
            object obj = db.ExecuteNonQuery(dbCommand);
            int v = 0;
            if (int.TryParse(obj.ToString(), out v))
            {
                return true;
            }
            return false;


        }


        /// <summary>
        /// 更新一条数据(分配代理请调用此方法)
        /// </summary>
        public bool Update(ObteVel.Model.Members model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every listed column of the row with the model's UserID is replaced by what the model
            // holds. A partly filled model therefore overwrites stored counters with whatever its
            // unset properties contain, so load the row first with GetModel and change only the
            // intended fields.
            strSql.Append("update Members set ");
            strSql.Append("allRebate=@allRebate,");
            strSql.Append("tmpTax=@tmpTax,");
            strSql.Append("allTax=@allTax,");
            strSql.Append("totalUpScore=@totalUpScore,");
            strSql.Append("totalDownScore=@totalDownScore,");
            strSql.Append("OtherOperator=@OtherOperator,");
            strSql.Append("totalWin=@totalWin,");
            strSql.Append("belongsAgent=@belongsAgent,");
            // The last assignment has no trailing comma, and the leading spaces keep 'where' apart
            // from the SET list when the pieces are concatenated.
            strSql.Append("RecommendUserId=@RecommendUserId ");
            strSql.Append(" where UserID=@UserID");

            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand =  db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, model.UserID);
            db.AddInParameter(dbCommand, "allTax", DbType.Int32, model.allTax);
            db.AddInParameter(dbCommand, "allRebate", DbType.Int32, model.allRebate);
            db.AddInParameter(dbCommand, "tmpTax", DbType.Int32, model.tmpTax);
            db.AddInParameter(dbCommand, "totalUpScore", DbType.Int64, model.totalUpScore);
            db.AddInParameter(dbCommand, "totalDownScore", DbType.Int64, model.totalDownScore);
            db.AddInParameter(dbCommand, "OtherOperator", DbType.String, model.OtherOperator);
            db.AddInParameter(dbCommand, "totalWin", DbType.Int64, model.totalWin);
            db.AddInParameter(dbCommand, "belongsAgent", DbType.Int32, model.belongsAgent);
            db.AddInParameter(dbCommand, "RecommendUserId", DbType.Int32, model.RecommendUserId);
            db.AddInParameter(dbCommand, "RecommendUserType", DbType.Int32, model.RecommendUserType);
            db.AddInParameter(dbCommand, "RecommendUserName", DbType.String, model.RecommendUserName);
            // rows counts matched rows, so an unknown UserID updates nothing and the method
            // returns false.
            int rows = db.ExecuteNonQuery(dbCommand);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 删除一条数据
        /// </summary>
		public bool Delete(int UserID)
		{
			
			StringBuilder strSql=new StringBuilder();
			// Deletes by exact UserID and returns false when nothing matched, for example when the
			// member was already removed.
			strSql.Append("delete from Members ");
			strSql.Append(" where UserID=@UserID");
			Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            int rows = db.ExecuteNonQuery(dbCommand);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string UserIDlist)
        {
            // The list is checked before it is spliced into the SQL text: every character must be
            // a digit, a comma or a space. Any other character, such as a minus sign or a
            // semicolon, returns false without touching the database. A null list is treated as
            // empty for this check.
            foreach (char c in UserIDlist ?? string.Empty)
            {
                if ((c < '0' || c > '9') && c != ',' && c != ' ')
                {
                    return false;
                }
            }
            StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from Members ");
            // The checked list becomes the IN list verbatim, so "3, 8,12" deletes members 3, 8 and
            // 12. This method runs through DbHelperSQL rather than the Enterprise Library Database
            // used elsewhere.
            strSql.Append(" where UserID in (" + UserIDlist + ")  ");
            int rows=DbHelperSQL.ExecuteSql(strSql.ToString());
            // True when at least one of the listed IDs existed and was removed.
            if (rows > 0)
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
        public ObteVel.Model.Members GetModel(int UserID)
        {
			
			StringBuilder strSql=new StringBuilder();
			// Password and Revenue are part of the projection, but ReaderBind copies only the
			// columns it names.
			strSql.Append("select  ");
			strSql.Append(" UserID,allRebate,Password,tmpTax,allTax,Revenue,totalUpScore,totalDownScore,OtherOperator,totalWin,RecommendUserType,RecommendUserName,RecommendUserId,belongsAgent from Members ");
			strSql.Append(" where UserID=@UserID ");
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            ObteVel.Model.Members model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // Only the first row is bound. With no match, model stays null, so callers must
                // null-check the result. The using block closes the reader before returning.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
		}

		/// <summary>
		/// 根据用户名得到一个对象实体
		/// </summary>
        public ObteVel.Model.Members GetModel(string UserName)
        {
            StringBuilder strSql = new StringBuilder();
            // Same projection as the ID overload, but keyed by UserName.
            strSql.Append("select ");
            strSql.Append(" UserID,allRebate,Password,tmpTax,allTax,Revenue,totalUpScore,totalDownScore,OtherOperator,totalWin,RecommendUserType,RecommendUserName,RecommendUserId,belongsAgent from Members ");
            strSql.Append(" where UserName=@UserName ");
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserName", DbType.String, UserName);
            ObteVel.Model.Members model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // If several members share the name, the first row the server returns wins. No
                // match returns null.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public ObteVel.Model.Members DataRowToModel(DataRow row)
        {
            // Turns a DataSet row, such as one from GetListByPage, into a model. A null row
            // returns a model that holds only the constructor's defaults.
            ObteVel.Model.Members model = new ObteVel.Model.Members();
            if (row != null)
            {
                // DBNull.ToString() is an empty string, so the != "" test skips both database
                // NULLs and blank text and leaves the model's default. The row's table must
                // contain every column named here, or the indexer throws ArgumentException.
                if (row["UserID"] != null && row["UserID"].ToString() != "")
                {
                    model.UserID = int.Parse(row["UserID"].ToString());
                }
                if (row["allRebate"] != null && row["allRebate"].ToString() != "")
                {
                    model.allRebate = int.Parse(row["allRebate"].ToString());
                }
                if (row["tmpTax"] != null && row["tmpTax"].ToString() != "")
                {
                    model.tmpTax = int.Parse(row["tmpTax"].ToString());
                }
                if (row["allTax"] != null && row["allTax"].ToString() != "")
                {
                    model.allTax = int.Parse(row["allTax"].ToString());
                }
                if (row["totalUpScore"] != null && row["totalUpScore"].ToString() != "")
                {
                    // Score totals are parsed as long, so values beyond the int range are kept.
                    // Non-integer text such as "12.5" makes Parse throw FormatException.
                    model.totalUpScore = long.Parse(row["totalUpScore"].ToString());
                }
                if (row["totalDownScore"] != null && row["totalDownScore"].ToString() != "")
                {
                    model.totalDownScore = long.Parse(row["totalDownScore"].ToString());
                }
                if (row["totalWin"] != null && row["totalWin"].ToString() != "")
                {
                    model.totalWin = long.Parse(row["totalWin"].ToString());
                }
                if (row["RecommendUserId"] != null && row["RecommendUserId"].ToString() != "")
                {
                    model.RecommendUserId = int.Parse(row["RecommendUserId"].ToString());
                }
                if (row["RecommendUserType"] != null && row["RecommendUserType"].ToString() != "")
                {
                    model.RecommendUserType = int.Parse(row["RecommendUserType"].ToString());
                }
                // Text columns skip the empty check, so a NULL RecommendUserName becomes "" rather
                // than staying null. OtherOperator below is handled the same way.
                if (row["RecommendUserName"] != null)
                {
                    model.RecommendUserName = row["RecommendUserName"].ToString();
                }
                if (row["belongsAgent"] != null && row["belongsAgent"].ToString() != "")
                {
                    model.belongsAgent = int.Parse(row["belongsAgent"].ToString());
                }
                if (row["OtherOperator"] != null)
                {
                    model.OtherOperator = row["OtherOperator"].ToString();
                }
            }
            return model;
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
        public int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            // strWhere is appended as raw SQL after 'where', so it must be a complete condition
            // such as "belongsAgent=5". A blank or whitespace-only string counts all members, and
            // a null string throws at Trim.
            strSql.Append("select count(1) FROM  Members ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            Database db = DatabaseFactory.CreateDatabase();

            object obj = db.ExecuteScalar(System.Data.CommandType.Text,strSql.ToString());
			// A COUNT query returns a row even when nothing matches, so Convert.ToInt32 normally
			// receives the count itself, 0 included.
			if (obj == null)
	 		{  
	 			return 0; 
			} 
			else
			{
               return Convert.ToInt32(obj);
			}
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("SELECT * FROM ( ");
			// ROW_NUMBER numbers the filtered members from 1 in the requested order, and the outer
			// query keeps the inclusive range startIndex..endIndex. With 10 rows per page, page 2
			// is startIndex 11 and endIndex 20.
			strSql.Append(" SELECT ROW_NUMBER() OVER (");
			if (!string.IsNullOrEmpty(orderby.Trim()))
			{
				// orderby is prefixed with the alias "T.", so it must name one Members column,
				// optionally followed by a direction, such as "UserID asc". A null orderby throws
				// at Trim.
				strSql.Append("order by T." + orderby );
			}
			else
			{
				// Without an explicit order, numbering runs from the highest UserID down.
				strSql.Append("order by T.UserID desc");
			}
			strSql.Append(")AS Row, T.*  from Members T ");
			if (!string.IsNullOrEmpty(strWhere.Trim()))
			{
				// The filter sits inside the derived table, so the row numbers count only members
				// that pass it.
				strSql.Append(" WHERE " + strWhere);
			}
			strSql.Append(" ) TT");
			// The bounds are formatted into the text as integers rather than sent as parameters.
			// Row is also returned as an extra column of the result.
			strSql.AppendFormat(" WHERE TT.Row between {0} and {1}", startIndex, endIndex);
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteDataSet(CommandType.Text, strSql.ToString());
		}
        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public ObteVel.Model.Members ReaderBind(IDataReader dataReader)
        {
            // Binds the reader's current row. NULL numeric columns keep the model's defaults, and
            // Convert accepts any numeric column type, unlike the unboxing casts in
            // ReaderBindToGameUser and ReaderBindToGameUserScore.
            ObteVel.Model.Members model = new ObteVel.Model.Members();
            object ojb;
            ojb = dataReader["UserID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserID = Convert.ToInt32(ojb);
            }
            ojb = dataReader["allRebate"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.allRebate = Convert.ToInt32(ojb);
            }
            ojb = dataReader["tmpTax"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.tmpTax = Convert.ToInt64(ojb);
            }
            ojb = dataReader["allTax"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.allTax =Convert.ToInt64(ojb);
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
            ojb = dataReader["totalWin"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.totalWin = Convert.ToInt64(ojb);
            }
            ojb = dataReader["RecommendUserId"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.RecommendUserId = Convert.ToInt32(ojb);
            }
            ojb = dataReader["RecommendUserType"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.RecommendUserType = Convert.ToInt32(ojb);
            }
            // Text columns are copied with ToString, so a NULL arrives as "" rather than null. The
            // same applies to OtherOperator.
            model.RecommendUserName = dataReader["RecommendUserName"].ToString();
            ojb = dataReader["belongsAgent"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.belongsAgent = Convert.ToInt32(ojb);
            }
            model.OtherOperator = dataReader["OtherOperator"].ToString();
            return model;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public ObteVel.Model.TUsers ReaderBindToGameUser(IDataReader dataReader)
        {
            // Binds a TUsers row. UserID uses a direct unboxing cast, which succeeds only when the
            // column arrives as exactly an int; IsRobot and Disabled go through Convert.
            ObteVel.Model.TUsers model = new ObteVel.Model.TUsers();
            object ojb;
            ojb = dataReader["UserID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserID = (int)ojb;
            }
            // Of the columns the callers select, only these are copied; CardID, RealName, Sex,
            // Phone and QQ are not. Text fields become "" when NULL.
            model.UserName = dataReader["UserName"].ToString();
            model.Password = dataReader["Password"].ToString();
            ojb = dataReader["IsRobot"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.IsRobot = Convert.ToInt32(ojb);
            }

            model.BankPassword = dataReader["BankPassword"].ToString();
            model.AgentID = dataReader["AgentID"].ToString();
            ojb = dataReader["Disabled"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Disabled = Convert.ToInt32(ojb);
            }
            return model;
        }

        #region  维护方法
        /// <summary>
        /// 获取会员统计
        /// </summary>
        public DataSet GetMemberStat(int proxyId, int proxyLevel, string userName, int userID, int lowerProxyId, int nullity)
        {
            // Returns one summary row (tax, scores, win and balance totals) over vProxyMemberInfo,
            // narrowed by the optional filters below.
            Database db = DatabaseFactory.CreateDatabase();
            List<int> hasProxyIds = new List<int>();
            // With no positive lowerProxyId, the statistics cover the proxies returned by the
            // stored procedure for proxyId. Each row's LowerUserId is added to the id list used in
            // the IN clause.
            if (lowerProxyId <= 0)
            {
                DbCommand lowerUsersCommand = db.GetStoredProcCommand("[TMG_PROXY_REPROT_LOW_USER_GetLowerUsers]");
                db.AddInParameter(lowerUsersCommand, "ProxyId", DbType.Int32, proxyId);
                var hasProxyDs= db.ExecuteDataSet(lowerUsersCommand);
                foreach (DataRow dr in hasProxyDs.Tables[0].Rows)
                {
                   hasProxyIds.Add(Convert.ToInt32(dr["LowerUserId"].ToString()));
                }
            }
            StringBuilder strSql = new StringBuilder();
            // ifnull(sum(...),0) turns the NULL sum of an empty match into 0, so the result row
            // always carries numbers. 'where 1=1' lets every optional filter start with 'and'.
            strSql.Append("select ifnull(sum(a.Tax),0) as allTax, ifnull(sum(a.UpScore),0) as totalUpScore, ifnull(sum(a.DownScore),0) as totalDownScore, ifnull(sum(a.TotalWin),0) as totalWin, ifnull(sum(a.Score),0) as totalScore from vProxyMemberInfo a where 1=1");
            if (userID > 0)
            {
                strSql.Append(" and a.UserID = @UserId");
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                strSql.Append(" and a.UserName = @UserName");
            }
            if (lowerProxyId > 0)
            {
                strSql.Append(" and a.ProxyId=@ProxyId");
            }
            else
            {
                // The collected ids are joined with commas as literal integers, so ids 4 and 9
                // give "in (4,9)".
                strSql.AppendFormat(" and a.ProxyId  in ({0})", string.Join(",", hasProxyIds.ToArray()));
            }
            // A nullity of -1 or lower disables the Nullity filter; 0 and above filter on that
            // exact value.
            if (nullity > -1)
            {
                strSql.Append(" and  a.Nullity=@Nullity");
            }
         
            // Parameters are added under exactly the same conditions that appended their
            // placeholders, so every @name in the text has a value and none is extra. Keep the two
            // blocks in step when adding a filter.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            if (userID > 0)
            {
                db.AddInParameter(dbCommand, "UserId", DbType.Int32, userID);
            }
          
            if (!string.IsNullOrWhiteSpace(userName))
            {
                db.AddInParameter(dbCommand, "UserName", DbType.String, userName);
            }
            if (lowerProxyId > 0)
            {
                db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, lowerProxyId);
            }
            if (nullity > -1)
            {
                db.AddInParameter(dbCommand, "Nullity", DbType.Int32, nullity);
            }
            return db.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// 获取会员游戏统计
        /// </summary>
        public DataSet GetMemberGameStat(int proxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime)
        {
            StringBuilder strSql = new StringBuilder();
            // Groups game records per user and game kind within the inclusive BeginTime..EndTime
            // range. GameCount is the number of records, and WinScore is the sum of ChangeMoney.
            strSql.Append("select a.UserID,a.UserName,a.ProxyId,a.KindID,a.KindName,count(*) GameCount,sum(a.BetScore) BetScore,sum(a.ChangeMoney) WinScore,sum(a.Revenue) Revenue from [TMG_PROXY_REPORT_USER_GAME_Stat] a where a.RecordTime between @BeginTime and @EndTime");
            if (userid > 0)
            {
                // Each filter applies only for a positive id or a non-blank name; 0 or an empty
                // name means no restriction on that field.
                strSql.Append(" and a.UserID=@UserId");
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                strSql.Append(" and a.UserName=@UserName");
            }
            if (proxyId > 0)
            {
                strSql.Append(" and a.ProxyId=@ProxyId");
            }
            if (gameId > 0)
            {
                strSql.Append(" and a.KindID=@Kindid");
            }
            strSql.Append(" group by a.UserID,a.UserName,a.ProxyId,a.KindID,a.KindName");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            if (!string.IsNullOrWhiteSpace(userName))
            {
                db.AddInParameter(dbCommand, "UserName", DbType.String, userName);
            }
            if (userid > 0)
            {
                db.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            }
            if (proxyId > 0)
            {
                db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            }
            if (gameId > 0)
            {
                db.AddInParameter(dbCommand, "Kindid", DbType.Int32, gameId);
            }
            // The time bounds are always bound, because the base query always refers to them.
            db.AddInParameter(dbCommand, "BeginTime", DbType.DateTime, beginTime);
            db.AddInParameter(dbCommand, "EndTime", DbType.DateTime, endTime);
            return db.ExecuteDataSet(dbCommand);

        }

        /// <summary>
        /// 增加下线会员到平台
        /// </summary>
        public int AddMemberToGameUser(string UserName, string password, string recommendName, string phone, string qq, int sex,int belongsAgent, string ip, string realName, string handlerUserAccount, string registerMachine)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Registers a member through a stored procedure. The outcome is the procedure's
            // integer RETURN code, which the caller must interpret.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_USER_INTER_AddUser");
            db.AddInParameter(dbCommand, "UserName", DbType.String, UserName);
            db.AddInParameter(dbCommand, "Password", DbType.String, password);
            db.AddInParameter(dbCommand, "RecommendName", DbType.String, recommendName);
            db.AddInParameter(dbCommand, "Phone", DbType.String, phone);
            db.AddInParameter(dbCommand, "QQ", DbType.String, qq);
            // sex is narrowed to Int16 when it is sent.
            db.AddInParameter(dbCommand, "Sex", DbType.Int16, sex);
            // IpAdderss is always sent as null; the caller's address travels in IP.
            db.AddInParameter(dbCommand, "IpAdderss", DbType.String, null);
            db.AddInParameter(dbCommand, "BelongsAgent", DbType.Int32, belongsAgent);
            db.AddInParameter(dbCommand, "IP", DbType.String, ip);
            db.AddInParameter(dbCommand, "RegisterMachine", DbType.String, registerMachine);
            db.AddInParameter(dbCommand, "RealName", DbType.String, realName);
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);
            // A ReturnValue-direction parameter captures the procedure's RETURN code. It holds a
            // value only after ExecuteNonQuery has completed, which is why it is read after the
            // call.
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false,0,0,string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            // The code passes through ToString and Convert.ToInt16, so a value outside the Int16
            // range would throw OverflowException.
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());

        }

        /// <summary>
        /// 修改平台会员接口
        /// </summary>
        public int ModifyMemberToGameUser(int ProxyId, int UserId, string password, string realName, string phone, string qq, int NewProxyId, string ip, string handlerUserAccount, string bankPwd)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Changes a member's base data, bank password and owning proxy (NewProxyId) in one
            // procedure call made on behalf of ProxyId. It reports the outcome through the same
            // RETURN-code pattern as AddMemberToGameUser.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_USER_Change_UserBaseBYProxy");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, ProxyId);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserId);
            db.AddInParameter(dbCommand, "Password", DbType.String, password);
            db.AddInParameter(dbCommand, "RealName", DbType.String, realName);
            db.AddInParameter(dbCommand, "Phone", DbType.String, phone);
            db.AddInParameter(dbCommand, "QQ", DbType.String, qq);
            db.AddInParameter(dbCommand, "NewProxyId", DbType.Int32, NewProxyId);
            db.AddInParameter(dbCommand, "IP", DbType.String, ip);
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);//操作人
            db.AddInParameter(dbCommand, "BankPassword", DbType.String, bankPwd);
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 获取会员列表
        /// </summary>
        public DataSet GetMemberList(int proxyID, string userName, int userID, int startIndex, int endIndex, short doCount = 0, int lowerProxyId = 0, int nullity = -1, string orderByStr=null)
        {
            Database db = DatabaseFactory.CreateDatabase();

            // Paging and counting are left to the stored procedure. StartIndex and EndIndex bound
            // the page, DoCount travels as Int16, and the defaults (lowerProxyId 0, nullity -1,
            // orderByStr null) are forwarded unchanged.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_PROXY_BACK_User_GetUsers");
            db.AddInParameter(dbCommand, "ProxyID", DbType.Int32, proxyID);
            db.AddInParameter(dbCommand, "UserName", DbType.String, userName);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, userID);
            db.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "DoCount", DbType.Int16, doCount);
            db.AddInParameter(dbCommand, "LowerProxyId", DbType.Int32, lowerProxyId);
            db.AddInParameter(dbCommand, "Nullity", DbType.Int32, nullity);
            db.AddInParameter(dbCommand, "OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        public DataSet GetModelInfo(int userId = 0, string userAccount = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Both keys are always sent. With the defaults, UserID 0 and a null UserName reach the
            // procedure, and which key selects the member is up to it.
            DbCommand selectCommand = db.GetStoredProcCommand("TMG_USER_INTER_GetUserBaseInfo");

            db.AddInParameter(selectCommand, "UserID", DbType.Int32, userId);

            db.AddInParameter(selectCommand, "UserName", DbType.String, userAccount);
            return db.ExecuteDataSet(selectCommand);
        }

        /// <summary>
        /// 获取会员代理税收记录
        /// </summary>
        public DataSet GetUserTaxList(int userID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Pages one member's revenue records with the same StartIndex, EndIndex, DoCount and
            // OrderByStr convention as GetMemberList.
            DbCommand selectCommand = db.GetStoredProcCommand("TMG_REVENUE_RECORD_GetUserList");

            db.AddInParameter(selectCommand, "UserID", DbType.Int32, userID);
            db.AddInParameter(selectCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(selectCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(selectCommand, "DoCount", DbType.Int16, doCount);
            db.AddInParameter(selectCommand, "OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(selectCommand);
        }

        /// <summary>
        /// 获取代理会员税收记录
        /// </summary>
        public DataSet GetProxyTaxList(int proxyId, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Same paging convention as GetUserTaxList, keyed by the proxy instead of a member.
            DbCommand selectCommand = db.GetStoredProcCommand("TMG_REVENUE_RECORD_GetProxyList");
            db.AddInParameter(selectCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(selectCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(selectCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(selectCommand, "DoCount", DbType.Int16, doCount);

            db.AddInParameter(selectCommand, "OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(selectCommand);
        }

        /// <summary>
        /// 获取玩家充值、提现记录(operate==false-获取提现记录，operate==true-获取充值纪录)
        /// </summary>
        public DataSet GetUserScoreList(int userID, bool operate, int startIndex, int endIndex, short doCount = 0, int proxyId = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand selectCommand = null;
            // A positive proxyId switches to the agent log procedure, which receives no UserID.
            // Otherwise the per-user procedure gets UserID as well as the zero or negative
            // ProxyId.
            if (proxyId > 0)
                selectCommand = db.GetStoredProcCommand("TMG_WEB_UP_DOWN_SCORE_Log_GetAgentList");
            else
                selectCommand = db.GetStoredProcCommand("TMG_WEB_UP_DOWN_SCORE_Log_GetUserList");
            if (proxyId <= 0)
                db.AddInParameter(selectCommand, "UserID", DbType.Int32, userID);
            // ProxyId is sent as Int16 to both procedures.
            db.AddInParameter(selectCommand, "ProxyId", DbType.Int16, proxyId);
            db.AddInParameter(selectCommand, "Operate", DbType.Boolean, operate);
            db.AddInParameter(selectCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(selectCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(selectCommand, "DoCount", DbType.Int16, doCount);
            db.AddInParameter(selectCommand, "OrderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(selectCommand);
        }

        /// <summary>
        /// 解冻会员
        /// </summary>
        public int UnlockMachine(int ProxyID, int UserID, string IP, string handlerUserAccount)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Unlocks one member for the given proxy and records who acted and from which IP. The
            // RETURN code is the result.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_USER_Member_UnlockMachine");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, ProxyID);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            db.AddInParameter(dbCommand, "IP", DbType.String, IP);//操作人的IP
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);//操作人
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 操作用户冻结
        /// </summary>
        public int FreezeGameUser(int ProxyID, int UserID, int Operate, string IP, string handlerUserAccount)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Operate is sent as the procedure's Type argument, and its values are defined by the
            // procedure. The same RETURN-code pattern reports the outcome.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_USER_Member_freeze_or_not");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, ProxyID);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, Operate);//操作类型
            db.AddInParameter(dbCommand, "IP", DbType.String, IP);//操作人的IP
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);//操作人
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 会员转账
        /// </summary>
        public int TransMemberScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_WEB_UP_DOWN_SCORE_OPERATE_BY_TIMES");
            
            // The serial number is the local time formatted as yyyyMMddhhmmssfff: 17 digits, where
            // hh is the 12-hour hour. A random number from 1000 to 9998 follows, since Random.Next
            // excludes its upper bound, for 21 characters in all.
            DateTime currTime = DateTime.Now;
            string SerialNumber = currTime.ToString("yyyyMMddhhmmssfff");
            Random random = new Random();
            string RandomNumber = random.Next(1000, 9999).ToString();
            SerialNumber = SerialNumber + RandomNumber;
            db.AddInParameter(dbCommand, "SerialNumber", DbType.String, SerialNumber);
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "ToUserId", DbType.Int32, Receiver);
            db.AddInParameter(dbCommand, "Amount", DbType.Int64, Amount);
            db.AddInParameter(dbCommand, "IP", DbType.String, IP);//操作人IP
            // Times is fixed at 0 for this transfer.
            db.AddInParameter(dbCommand, "Times", DbType.Int32, 0);
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);//操作人
            // Unlike the other procedure calls, this ReturnValue parameter is declared nullable
            // and read with Convert.ToInt32.
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 查询会员游戏记录
        /// </summary>
        public DataSet GetUserGameRecord(int proxyId, int SubProxyId, int userid, string userName, int gameId,
            DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Every filter and paging value is always sent, zeros and nulls included, so the
            // procedure decides which ones restrict the records.
            DbCommand selectCommand = db.GetStoredProcCommand("TMG_PROXY_Report_member_DetailRecord");

            db.AddInParameter(selectCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(selectCommand, "SubProxyId", DbType.Int32, SubProxyId);
            db.AddInParameter(selectCommand, "UserID", DbType.Int32, userid);

            db.AddInParameter(selectCommand, "UserName", DbType.String, userName);
            db.AddInParameter(selectCommand, "GameID", DbType.Int32, gameId);
            db.AddInParameter(selectCommand, "BeginTime", DbType.DateTime, beginTime);
            db.AddInParameter(selectCommand, "EndTime", DbType.DateTime, endTime);
            db.AddInParameter(selectCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(selectCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(selectCommand, "DoCount", DbType.Int16, doCount);
            db.AddInParameter(selectCommand, "OrderByStr", DbType.String, orderByStr);

            return db.ExecuteDataSet(selectCommand);
        }

        /// <summary>
        /// 赢分排行榜
        /// </summary>
        public DataSet GetMemberWinRank(int proxyId, DateTime rankdate)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            // rankdate is passed as a full DateTime; the procedure decides how much of it is used.
            dbCommand = db.GetStoredProcCommand("TMG_USER_byproxy_winrank");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "RankDate", DbType.DateTime, rankdate);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 输分排行榜
        /// </summary>
        public DataSet GetMemberLoseRank(int proxyId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            // The lose ranking takes only the proxy id, with no date.
            dbCommand = db.GetStoredProcCommand("TMG_USER_byproxy_Loserank");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 获取用户游戏控制记录
        /// </summary>
        public DataSet GetUserGameControl(int Sender, int UserID, int Vip, int startIndex, int endIndex, short doCount = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Lists game-control entries in pages using the StartIndex, EndIndex and DoCount
            // convention. Sender and Vip are forwarded as given.
            DbCommand dbCommand = db.GetStoredProcCommand("TMG_PROXY_REPROT_USER_GETUSERGAMECONTROL");
            db.AddInParameter(dbCommand, "Sender", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            db.AddInParameter(dbCommand, "Vip", DbType.Int32, Vip);
            db.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "DoCount", DbType.Int16, doCount);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 会员游戏控制
        /// </summary>
        public int UserGameControl(int Sender, int UserId, long ControlValue, string IP, int GameId = 0, int RoomId = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand ;
            // Sends one control value for a member. GameId and RoomId default to 0 when the caller
            // names no game or room, and the procedure's RETURN code is the result.
            dbCommand = db.GetStoredProcCommand("TMG_USER_UserGameControl");
            db.AddInParameter(dbCommand, "RoomId", DbType.Int32, RoomId);
            db.AddInParameter(dbCommand, "Sender", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, UserId);
            db.AddInParameter(dbCommand, "ControlValue", DbType.Int64, ControlValue);
            db.AddInParameter(dbCommand, "GameId", DbType.Int32, GameId);
           
            db.AddInParameter(dbCommand, "IP", DbType.String, IP);
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 订单处理
        /// </summary>
        public int DealWithPayOrder(int UserId, int OrderId, string CancelRemark, string IP, int OperatorType = 1)
        {
            // The acting user is passed as operatorId, and DataUserId is always -1 from this
            // method.
            int operatorId = UserId;
            int dataUserId = -1;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("tmg_pay_dealwithPayOrder");
            // ReturnValue is registered before the inputs and read only after ExecuteNonQuery, as
            // in the other procedure calls.
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.AddInParameter(dbCommand, "IP", DbType.String, IP);
            db.AddInParameter(dbCommand, "CancelRemark", DbType.String, CancelRemark);
            db.AddInParameter(dbCommand, "operatorId", DbType.Int32, operatorId);
            db.AddInParameter(dbCommand, "OperatorType", DbType.Int16, OperatorType);
            db.AddInParameter(dbCommand, "OrderId", DbType.Int32, OrderId);
            db.AddInParameter(dbCommand, "DataUserId", DbType.Int32, dataUserId);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        #region 获取用户服务端信息

        /// <summary>
        /// 获取用户服务端信息--ById
        /// </summary>
        public ObteVel.Model.TUsers GetGameUserInfo(int UserId)
        {
            Database db = DatabaseFactory.CreateDatabase();

            // The projection selects more columns than ReaderBindToGameUser copies.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select UserID,UserName,Password,IsRobot,CardID,RealName,Sex,Phone,QQ,BankPassword,AgentID,Disabled ");
            strSql.Append(" from tusers ");
            strSql.Append(" where UserID=@UserId ");

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, UserId);

            ObteVel.Model.TUsers model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // Unlike GetModel, an empty instance is created before reading. An unknown UserId
                // therefore returns a TUsers with default fields rather than null, and callers
                // must inspect a field to detect a miss.
                model = new ObteVel.Model.TUsers();
                if (dataReader.Read())
                {
                    model = ReaderBindToGameUser(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 获取用户服务端信息--ByName
        /// </summary>
        public ObteVel.Model.TUsers GetGameUserInfo(string UserName)
        {
            Database db = DatabaseFactory.CreateDatabase();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select UserID,UserName,Password,IsRobot,CardID,RealName,Sex,Phone,QQ,BankPassword,AgentID,Disabled ");
            strSql.Append(" from TUsers ");
            strSql.Append(" where UserName=@UserName ");

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserName", DbType.String, UserName);

            ObteVel.Model.TUsers model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // Same miss behaviour as the ID overload: no match returns an empty TUsers, never
                // null.
                model = new ObteVel.Model.TUsers();
                if (dataReader.Read())
                {
                    model = ReaderBindToGameUser(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 获取用户服务端分数--byId
        /// </summary>
        public ObteVel.Model.GameUserScore GetGameUserScore(int UserId)
        {
            StringBuilder strSql = new StringBuilder();
            // Reads one member's balances from WEALTH. With no row, the freshly constructed
            // GameUserScore is returned, not null.
            string SelectStr = "select UserId,Score,Gold,Revenue,InsureScore ";
            string TableStr = " from WEALTH ";
            strSql.Append(SelectStr);
            strSql.Append(TableStr);
            strSql.Append(" where UserId=@UserId ");

            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, UserId);
			ObteVel.Model.GameUserScore model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                model = new ObteVel.Model.GameUserScore();
                if (dataReader.Read())
                {
                    model = ReaderBindToGameUserScore(dataReader);
                }
            }
            return model;

        }

        /// <summary>
        /// Copies the WEALTH columns with unboxing casts, so UserId must arrive as an int and
        /// Score, Gold, Revenue and InsureScore as 64-bit integers. Any other column type throws
        /// InvalidCastException instead of being converted. NULL columns keep the model's defaults.
        /// </summary>
        public ObteVel.Model.GameUserScore ReaderBindToGameUserScore(IDataReader dataReader)
        {
            ObteVel.Model.GameUserScore model = new ObteVel.Model.GameUserScore();
            object ojb;
            ojb = dataReader["UserId"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserId = (int)ojb;
            }
            ojb = dataReader["Score"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Score = (long)ojb;
            }
            ojb = dataReader["Gold"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Gold = (long)ojb;
            }
            ojb = dataReader["Revenue"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Revenue = (long)ojb;
            }
            ojb = dataReader["InsureScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.InsureScore = (long)ojb;
            }

            return model;
        }
        #endregion


        /// <summary>
        /// 获取游戏币分数榜
        /// </summary>        
        public DataSet GetGameScoreLocker(int proxyId, int startIndex, int endIndex, int doCount = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand;
            // Pages the balance ranking under one proxy. Here doCount is an int sent as Int32, not
            // the Int16 used by the other paged calls.
            dbCommand = db.GetStoredProcCommand("tmg_proxy_byproxy_getranking");
            db.AddInParameter(dbCommand, "proxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "doCount", DbType.Int32, doCount);
            return db.ExecuteDataSet(dbCommand);
        }


        /// <summary>
        /// 分数排行榜前20名
        /// </summary>
        public DataSet GetScoreRanking(int userId)
        {
            StringBuilder strSql = new StringBuilder();
            // Sends one or two CALL statements in a single batch, and ExecuteDataSet produces one
            // table per result set. The caller finds the overall list first and, only when userId
            // is positive, that member's own ranking second. userId is formatted into the text as
            // an integer.
            strSql.Append("CALL GSP_WEB_ScoreRanking_A(); ");
            if (userId > 0)
            {
                strSql.AppendFormat("CALL GSP_WEB_ScoreRanking_B({0}); ", userId);
            }

            Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());

            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 获得赢分榜防作弊10条
        /// </summary>
        public DataSet GetWinRanking(int userId)
        {
            StringBuilder strSql = new StringBuilder();
            // Takes ten rows from UserScoreInfo. It leaves out up to ten users whose WinRate is
            // exactly 1.0000 with more than 50 bets, and any nickname listed in
            // tmg_user_byAgent_users.
            strSql.Append("SELECT TOP 10 UserID,NickName,ExperScore,WinRate FROM UserScoreInfo ");
	        strSql.Append("WHERE UserID NOT IN ( ");
		    strSql.Append("SELECT TOP 10  UserId FROM USERINFO ");
		    strSql.Append("WHERE WinRate=1.0000 AND BetCount>50) ");
	        strSql.Append("AND Nickname NOT IN (SELECT UserName from dbo.tmg_user_byAgent_users) ");

            /********部分屏蔽掉的人员所属代理**********/
            if (userId > 0)
                strSql.AppendFormat("AND Nickname NOT IN (SELECT UserName from dbo.tmg_user_byAgent_users where ProxyID = {0})", userId);
            /********部分屏蔽掉的人员所属代理**********/

            Database db = DatabaseFactory.CreateDatabase();

            // When userId is positive, the condition on that ProxyID has already been appended,
            // with the id formatted in as an integer, before the command is built.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());

            return db.ExecuteDataSet(dbCommand);
        }
        #endregion MaintainMethods

        #region 炸金花 / 清零
        /// <summary>
        /// 获取代理下会员的炸金花(zjh)数据
        /// </summary>
        /// <param name="ProxyId">代理ID（会员的所属代理belongsAgent）</param>
        public DataSet GetZJH(int ProxyId)
        {
            // Returns every zjh row whose member's Members.belongsAgent equals ProxyId. z.* keeps
            // whatever columns zjh has.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select z.* from zjh z");
            strSql.Append(" inner join Members m on m.UserID=z.UserID");
            strSql.Append(" where m.belongsAgent=@ProxyId");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, ProxyId);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 获取代理下指定会员的炸金花(zjh)数据
        /// </summary>
        /// <param name="ProxyId">代理ID（会员的所属代理belongsAgent）</param>
        /// <param name="UserID">会员ID</param>
        public DataSet GetZJH(int ProxyId, int UserID)
        {
            // Narrows the result to one member but still requires that member's belongsAgent to
            // equal ProxyId, so a UserID under another agent yields an empty table.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select z.* from zjh z");
            strSql.Append(" inner join Members m on m.UserID=z.UserID");
            strSql.Append(" where m.belongsAgent=@ProxyId and z.UserID=@UserID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, ProxyId);
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 会员kx清零
        /// </summary>
        /// <param name="UserID">会员ID</param>
        /// <returns>有更新返回true</returns>
        public bool ResetKx(int UserID)
        {
            // Sets kx to 0 for one member and touches no other column. The result is false when no
            // Members row has that UserID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Members set kx=0");
            strSql.Append(" where UserID=@UserID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "UserID", DbType.Int32, UserID);
            int rows = db.ExecuteNonQuery(dbCommand);
            return rows > 0;
        }
        #endregion
    }
}
