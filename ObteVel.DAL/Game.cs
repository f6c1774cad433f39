/*
 * Reads game rows from the GameGame table through the Enterprise Library Database object and turns
 * each row into a model Game. GetListArray builds a parameterized query that keeps rows with a
 * positive kindId and the requested Enable value, then passes each row of its reader to
 * ReaderBind, which copies a subset of the selected columns into a new model.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ObteVel.Model;
using System.Collections.Generic;
namespace ObteVel.DAL
{
	/// <summary>
	/// 游戏匹配数据访问类
	/// </summary>
	public class Game
	{
		public Game()
		{}

		#region  ExtensionMethod
        

        /// <summary>
        /// 获取顶级游戏
        /// </summary>
        public List<ObteVel.Model.Game> GetListArray(int isEnable)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            strSql.Append(" [KindID], [SortID], [NameID], [Version], [Enable], [ChannelId],[ComName], [ProName],  [ComProcess]");
            // There is no ORDER BY clause, so the list comes back in whatever order the database
            // returns the rows.
            strSql.Append(" FROM [GameGame] WHERE kindId>0 and [Enable]=@Enable");

            List<ObteVel.Model.Game> gameList = new List<ObteVel.Model.Game>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The value is sent as Int16, so an isEnable outside -32768 to 32767 cannot be passed
            // as this parameter.
            db.AddInParameter(dbCommand, "Enable", DbType.Int16, isEnable);
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // ReaderBind reads the current row only, so it must be called after Read has
                    // returned true.
                    gameList.Add(ReaderBind(reader));
                }
            }
            return gameList;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        /// <returns></returns>
        public ObteVel.Model.Game ReaderBind(IDataReader dataReader)
        {
            ObteVel.Model.Game model = new ObteVel.Model.Game();
            object ojb;
            ojb = dataReader["KindID"];
            if (ojb != null)
            {
                if (ojb != System.DBNull.Value)
                {
                    // A NULL column arrives as DBNull, not null, so a NULL leaves the property at
                    // its default; the direct cast needs the column to hold a 32-bit integer.
                    model.KindID = (Int32)ojb;
                }
            }
            ojb = dataReader["SortID"];
            if (ojb != null)
            {
                if (ojb != System.DBNull.Value)
                {
                    model.IDSort = (Int32)ojb;
                }
            }

            ojb = dataReader["NameID"];
            if (ojb != null)
            {
                if (ojb != System.DBNull.Value)
                {
                    model.NameID = (Int32)ojb;
                }
            }
            ojb = dataReader["Enable"];
            if (ojb != null)
            {
                if (ojb != System.DBNull.Value)
                {
                    // Converting through Int16 accepts a small integer or bit column, but a value
                    // beyond the Int16 range throws.
                    model.Enable = (Int32)Convert.ToInt16(ojb);
                }
            }
            // A NULL ComName becomes an empty string, because DBNull.ToString returns one.
            model.ComName = dataReader["ComName"].ToString();
            // ComProcess is selected by the query but is always set to empty here instead of being
            // read from the row.
            model.ComProcess = "";
            return model;
        }
		#endregion  ExtensionMethod
	}
}
