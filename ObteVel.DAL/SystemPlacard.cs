/*
 * Stores and reads the system announcement record in the SystemPlacard table, which holds two
 * backstage text fields and a platform announcement. Add and Update each build a parameterized
 * statement, bind the same three string fields and report success when at least one row is
 * affected. GetModel reads the first row and passes it to ReaderBind, while DataRowToModel applies
 * the same mapping to a DataRow.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ObteVel.Model;
namespace ObteVel.DAL
{
	/// <summary>
	/// 系统公告表数据访问类
	/// </summary>
	public class SystemPlacard
	{
		public SystemPlacard()
		{}
		#region 添加记录
		/// <summary>
		/// 添加记录
		/// </summary>
		public bool Add(ObteVel.Model.SystemPlacard model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into SystemPlacard (");
			strSql.Append("backstage1,");
			strSql.Append("backstage2,");
			strSql.Append("platformPlacard)");
			strSql.Append(" values (");
			strSql.Append("@backstage1,");
			strSql.Append("@backstage2,");
			strSql.Append("@platformPlacard)");			

			Database db=DatabaseFactory.CreateDatabase();
			System.Data.Common.DbCommand dbCommand= db.GetSqlStringCommand(strSql.ToString());
			
			db.AddInParameter(dbCommand,"backstage1",DbType.String,model.backstage1);
			db.AddInParameter(dbCommand,"backstage2",DbType.String,model.backstage2);
			db.AddInParameter(dbCommand,"platformPlacard",DbType.String,model.platformPlacard);

			// ExecuteNonQuery returns the affected row count, so a single successful insert gives
			// 1 and true.
			int rows=db.ExecuteNonQuery(dbCommand);
			if (rows > 0)
			{
				return true;
			}
			return false;
		}
		#endregion  ExtensionMethod

		#region 更新一条数据
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(ObteVel.Model.SystemPlacard model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update  SystemPlacard  set ");
			strSql.Append("backstage1=@backstage1,");
			strSql.Append("backstage2=@backstage2,");
			// With no WHERE clause this statement sets the three fields on every row of
			// SystemPlacard, so it returns true whenever the table holds at least one row and
			// false when it is empty.
			strSql.Append("platformPlacard=@platformPlacard");
			Database db=DatabaseFactory.CreateDatabase();
			System.Data.Common.DbCommand dbCommand= db.GetSqlStringCommand(strSql.ToString());

			db.AddInParameter(dbCommand,"backstage1",DbType.String,model.backstage1);
			db.AddInParameter(dbCommand,"backstage2",DbType.String,model.backstage2);
			db.AddInParameter(dbCommand,"platformPlacard",DbType.String,model.platformPlacard);
			
			int rows = db.ExecuteNonQuery(dbCommand);
			if (rows > 0)
			{
				return true;
			}
			return false;
		}
		#endregion  ExtensionMethod
		
		#region  ExtensionMethod
		/// <summary>
		/// 得到系统公告实例
		/// </summary>
		/// <returns></returns>
		public ObteVel.Model.SystemPlacard GetModel()
		{
			StringBuilder strSql=new StringBuilder();
			// The "limit 1" syntax depends on the database that DatabaseFactory is configured for,
			// and with no ORDER BY the database decides which row comes first.
			strSql.Append("select * from SystemPlacard limit 1 ");
			Database db = DatabaseFactory.CreateDatabase();
			DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
			using (IDataReader dataReader = db.ExecuteReader(dbCommand))
			{
                if (dataReader.Read())
                {
					return ReaderBind(dataReader);
				}
				// An empty table yields null, so callers must check the result before using it.
				return null;
			}
		}

		/// <summary>
		/// 得到系统公告实例
		/// </summary>
		/// <returns></returns>
		public ObteVel.Model.SystemPlacard DataRowToModel(DataRow row)
		{
			ObteVel.Model.SystemPlacard model=new ObteVel.Model.SystemPlacard();
			// A null row gives back a model with every field left at its default.
			if (row != null)
			{
				// A NULL value in a DataRow is DBNull rather than null, so this check passes and
				// ToString turns it into an empty string.
				if(row["backstage1"]!=null)
				{
					model.backstage1 = row["backstage1"].ToString();
				}
				if(row["backstage2"]!=null)
				{
					model.backstage2=row["backstage2"].ToString();
				}
				if(row["platformPlacard"]!=null)
				{
					model.platformPlacard=row["platformPlacard"].ToString();
				}
			}
			return model;
		}
        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        /// <returns></returns>
        public ObteVel.Model.SystemPlacard ReaderBind(IDataReader dataReader)
        {
            ObteVel.Model.SystemPlacard model = new ObteVel.Model.SystemPlacard();

            // Every field is read with ToString, so NULL columns become empty strings, and a
            // column missing from the result set throws.
            model.backstage1 = dataReader["backstage1"].ToString();
            model.backstage2 = dataReader["backstage2"].ToString();
            model.platformPlacard = dataReader["platformPlacard"].ToString();
            return model;
        }
		#endregion  ExtensionMethod
	}
}
