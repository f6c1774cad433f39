/*
 * Reads news, news categories and game descriptions for the mobile site from the default database
 * configured for Enterprise Library, and returns each result as a DataSet. Each method builds its
 * own Database and command, so the methods share no state and can be called in any order. The news
 * list filters optionally by category and display type and pages with ROW_NUMBER, adding only the
 * parameters whose filters were written into the SQL.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ObteVel.DAL
{
    /// <summary>
    /// 官方首页
    /// </summary>
    public class OfficialWap
    {
        /// <summary>
        /// 获取游戏新闻
        /// </summary>
        public DataSet GetNewsById(int newId)
        {
            // Passes the id as @Id to a stored procedure and returns every result set it produces,
            // with no check on the id.
            string sql = @"bp_B_GetWapNewsById";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand(sql);
            db.AddInParameter(cmd, "@Id", DbType.Int32, newId);

            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 获取新闻列表
        /// </summary>
        /// <param name="pageIndex">页码从1开始</param>
        /// <param name="pageSize">每页记录</param>
        /// <param name="showType">显示类型</param>
        /// <param name="classId">新闻分类</param>
        /// <returns></returns>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // Converts the 1-based page into an inclusive row range: pageIndex 2 with pageSize 10
            // gives rows 11 to 20, while pageIndex 0 gives -9 to 0 and matches nothing.
            int start = (pageIndex - 1) * pageSize + 1;
            int end = pageIndex * pageSize;

            StringBuilder sb = new StringBuilder();
            // The WHERE clauses are appended inside this inner query, so ROW_NUMBER counts only
            // rows that pass the filters and the pages stay contiguous.
            sb.Append(@"SELECT * FROM (
  SELECT ROW_NUMBER() OVER (ORDER BY NewId DESC) AS ID, NewId , N_Title, N_Summary, DateTime, Url , N_ShowType , ImageUrl  FROM [VIEW_GetWapNews] ");

            if (classId.HasValue && classId > 0)
            {
                sb.Append(@" WHERE N_Class = @classId");
            }

            if (showType.HasValue && showType > 0)
            {
                // Uses AND only when the category clause already opened a WHERE; otherwise this
                // filter must start the WHERE itself.
                sb.Append(classId.HasValue && classId > 0 ? @" AND N_ShowType = @showType" : @" WHERE N_ShowType = @showType");
            }

            // The outer ORDER BY keeps each page newest first, because the inner ordering only
            // decides the row numbers.
            sb.Append(@"
) AS T WHERE ID BETWEEN @Start AND @End ORDER BY NewId DESC");


            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());

            // Optional parameters are added under the same conditions that wrote their
            // placeholders, so every placeholder has a value and no unused parameter is sent.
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

        /// <summary>
        /// 获取新闻类型
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllKinds()
        {
            StringBuilder sb = new StringBuilder();
            // Deleted is selected, not filtered on, so deleted links are returned as well and
            // callers must check it.
            sb.Append("SELECT").Append(" ").Append("k.[Id],").Append("k.[WapKindId],").Append("wk.[WapKindName],").Append("k.[WebSite],").Append("k.[JoinTime],").Append("k.[Sort],").AppendFormat("w.[WebSiteName],").Append("k.[Deleted]");
            // The inner joins drop any link whose kind or website row is missing, and Sort sets
            // the order.
            sb.Append(" FROM [WapKindSite] k INNER JOIN [WapKind] wk ON wk.[Id]=k.[WapKindId] INNER JOIN [WapWebSite] w ON w.[Id]=k.[WebSite] ORDER BY k.[Sort]");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());

            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 根据游戏ID获取该游戏的介绍
        /// </summary>
        public DataSet GetGameIntroductionByGameId(int gameId)
        {

            // Returns at most the rows with a matching ID, and an empty table when there is none.
            string sql = "SELECT ID,GameName,GameIntroduction,Gameimage,GameUrl FROM WapGameInfoTest where ID=@gameId";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbc = db.GetSqlStringCommand(sql);
            db.AddInParameter(dbc, "@gameId", System.Data.DbType.Int32, gameId);
            return db.ExecuteDataSet(dbc);

        }




    }
}
