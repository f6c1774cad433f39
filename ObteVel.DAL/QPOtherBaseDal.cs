/*
 * Reads system settings, paged news, lucky-draw configuration, account and session data, and runs
 * a lucky draw through a stored procedure, all against the default configured database. Each
 * method creates its own Database and command and shares no state with the others, so calls can
 * come in any order. Where filters are optional, the SQL is built by appending WHERE or AND
 * clauses, and parameters are added under the same conditions. Lookups that return a single value
 * give an empty string when no row matches.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace ObteVel.DAL
{
    /// <summary>
    /// QPOtherBase 基础库Dal
    /// </summary>
    public class QPOtherBaseDal
    {

        public QPOtherBaseDal() { }

        /// <summary>
        /// 根据系统设置名称获取该设置的值
        /// </summary>
        /// <param name="setName">系统设置名称</param>
        /// <returns>系统设置的值</returns>
        public string GetSystemSetValueByName(string setName)
        {
            #region sql
            // With a blank or null name no filter is added, so the whole table is read and the
            // first row's value is returned.
            string sql = "select * from SystemSet";
            if (string.IsNullOrWhiteSpace(setName) == false)
            {
                sql += " where Name=@Name ";
            }
            #endregion

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbc = db.GetSqlStringCommand(sql);

            if (string.IsNullOrWhiteSpace(setName) == false)
            {
                db.AddInParameter(dbc, "@Name", DbType.String, setName);
            }

            DataSet ds = db.ExecuteDataSet(dbc);

            // Only the first row is read; a missing row gives an empty string, and so does a
            // DBNull Value, since its ToString is empty.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0]["Value"].ToString();

            }

            return string.Empty; ;
        }

        /// <summary>
        /// 获取新闻记录
        /// </summary>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // Same query and paging as the other news list: pageIndex 3 with pageSize 5 selects
            // rows 11 to 15 of the filtered, newest-first numbering.
            int start = (pageIndex - 1) * pageSize + 1;
            int end = pageIndex * pageSize;

            StringBuilder sb = new StringBuilder();
            sb.Append(@"SELECT * FROM (

  SELECT ROW_NUMBER() OVER (ORDER BY NewId DESC) AS ID, NewId , N_Title, N_Summary, DateTime, Url , N_ShowType , ImageUrl  FROM [VIEW_GetWapNews] ");

            if (classId.HasValue && classId > 0)
            {
                sb.Append(@" WHERE N_Class = @classId");
            }

            if (showType.HasValue && showType > 0)
            {
                // AND is used only when the category clause has already started the WHERE.
                sb.Append(classId.HasValue && classId > 0 ? @" AND N_ShowType = @showType" : @" WHERE N_ShowType = @showType");
            }

            sb.Append(@"
) T WHERE ID BETWEEN @Start AND @End ORDER BY NewId DESC");


            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());

            // Parameters mirror the conditions that wrote their placeholders into the SQL.
            db.AddInParameter(cmd, "@Start", DbType.Int32, start);
            db.AddInParameter(cmd, "@End", DbType.Int32, end);
            if (classId.HasValue && classId > 0)
            {
                db.AddInParameter(cmd, "@classId", DbType.Int32, classId.Value);
            }
            if (showType.HasValue && showType > 0)
            {
                db.AddInParameter(cmd, "@showType", DbType.Int32, showType.Value);
            }

            return db.ExecuteDataSet(cmd);

        }


        public DataSet GetRouletteList()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT").Append(" ");
            sb.Append("r.[Id],");
            sb.Append("r.WebSite,");
            sb.Append("r.[GiftName],");
            sb.Append("r.[GiftSetId],");
            sb.Append("r.[GiftCount],");
            sb.Append("r.[Count],");
            sb.Append("r.[RouletteName],");
            sb.Append("r.[PicPath],");
            sb.Append("r.[LimitFrequency],");
            sb.Append("r.[LimitLv],");
            // The left join keeps configurations with no draw records, and COUNT over u.Id counts
            // only matched rows, so those configurations report 0.
            sb.Append("count(u.Id) AS UserLuckTimes ");
            sb.Append(" FROM [QPRouletteConfigInfo] as r left join [QPLuckDrawInfo] as u on u.RouletteId=r.Id");
            // Only configurations for the fixed WebSite value with a positive Count are listed;
            // the GROUP BY names every non-aggregated column so that the count is per
            // configuration.
            sb.Append("  WHERE  r.WebSite='4' and  r.[Count]>0 group by r.[Id],r.WebSite,r.[GiftName],r.[GiftSetId],r.[GiftCount],r.[Count],r.[RouletteName],r.[PicPath],r.[LimitFrequency],r.[LimitLv]");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());

            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 计算中奖者
        /// </summary>
        public DataSet CalculateLuckDraw(int rouletteId, int userId, string ip)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Sends the user, roulette and IP to the stored procedure, which decides the result,
            // and returns all result sets it produces.
            DbCommand dbc = db.GetStoredProcCommand("pweMsPageShengLingGunshaizi");
            db.AddInParameter(dbc, "@userId", System.Data.DbType.Int32, userId);
            db.AddInParameter(dbc, "@RouletteId", System.Data.DbType.Int32, rouletteId);
            db.AddInParameter(dbc, "@userIp", System.Data.DbType.String, ip);
            return db.ExecuteDataSet(dbc);
        }

        /// <summary>
        /// 获取所有账户的信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetAccountScoreInfo(string account, int userId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            string sql;

            // Selecting * over the join returns the columns of both tables, so UserId appears
            // twice.
            sql = "select * from PayAccountInfo ai inner join AccountsInfo ac on ai.UserId=ac.UserId ";

            if (string.IsNullOrWhiteSpace(account) == false)
            {
                sql += " where ac.Accounts=@Account ";
            }

            if (userId > 0)
            {
                // When both filters are given they are combined with AND; when neither is given,
                // every joined row is returned.
                sql += string.IsNullOrWhiteSpace(account) ? " where ai.UserId=@UserId" : " and ai.UserId=@UserId";
            }

            DbCommand dbc = db.GetSqlStringCommand(sql);
            // Parameters are added only for the clauses actually written into the SQL.
            if (string.IsNullOrWhiteSpace(account) == false)
            {
                db.AddInParameter(dbc, "@Account", DbType.String, account);
            }
            if (userId > 0)
            {
                db.AddInParameter(dbc, "@UserId", DbType.Int32, userId);
            }

            return db.ExecuteDataSet(dbc);
        }

        /// <summary>
        /// 获取会话
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string GetUserSession(int userId)
        {
            Database db = DatabaseFactory.CreateDatabase();

            string sql = "select SessionValue from UserSessionInfo where UserId=@UserId";

            DbCommand dbc = db.GetSqlStringCommand(sql);

            db.AddInParameter(dbc, "@UserId", DbType.Int32, userId);

            // Returns the first row's value at once; the using block still disposes the reader on
            // that early return.
            using (IDataReader dr = db.ExecuteReader(dbc))
            {
                while (dr.Read())
                {
                    return dr["SessionValue"].ToString();
                }
            }


            // Reached only when no session row exists for the user.
            return string.Empty;
        }




    }
}
